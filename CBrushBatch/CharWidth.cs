/*
 * Counts display columns: control characters count 0, ASCII 1, and other characters 1 or 2 by code
 * range. A string is measured only after its last newline.
 */
namespace Melnovan.CBrush {

class CharWidth{

	public static int Get(string s){
		int w=0;
		for( int i=s.Length-1; i>=0; i-- ){
			char c=s[i];
			if( c=='\n' ) break;
			w+=Get(c);
		}
		return w;
	}

	public static int Get(char c){
		if( c<' ' ){
			return 0;
		}else if( c<128 ){
			return 1;
		}else if( c<65377 ){
			return 2;
		}else if( c<65440 ){
			return 1;
		}else if( c<65512 ){
			return 2;
		}else{
			return 1;
		}
	}
}
}
