/*
 * Converts source text to Line records and back. TextToLines joins lines that end in a backslash,
 * then Parse walks each character with a small state machine, giving each line its indent column,
 * code text, trailing // comment and that comment's column; tabs and U+3000 spaces become ordinary
 * spaces. Inside the code, 0x0f is placed after a string or comment opener and 0x0e before its
 * closer. LinesToText rebuilds text from Lines, skipping these markers, reapplying the indent and
 * padding comments back to their columns.
 */
using System.Collections.Generic;
using System.Text;

namespace Melnovan.CBrush {

// テキストに関するユーティリティ

// プログラムを構文要素に分解する
static class TextLineConverter{

	/// <summary>
	/// Only BlockComment carries over to the next line; Parse resets any other incoming state to
	/// Indent.
	/// </summary>
	enum ParseState{ Idle,Indent,SingleQuote,DoubleQuote,LineComment,BlockComment,Body }

	public static List<Line> TextToLines( List<string> text ) {
		List<Line> list=new List<Line>();
		ParseState state=ParseState.Indent;
		// Column where the open block comment began, used as the indent of its following lines.
		int block=0;
		for( int i=0; i<text.Count; ){
			string raw=text[i];
			int rawLen=raw.Length;
			i++;
			// A trailing backslash is replaced by '\n' and the next line is appended, e.g.
			// "#define A \" and " 1" become "#define A \n 1"; a backslash on the last line stays.
			while( rawLen>0 && raw[rawLen-1]=='\\' && i < text.Count ){
				raw=raw.Substring(0,rawLen-1)+'\n'+text[i];
				rawLen=raw.Length;
				i++;
			}
			Line line=Parse(raw,ref state,ref block);
			list.Add(line);
		}

		return list;
	}

	// 構文要素に分解するメインルーチン
	private static Line Parse( string raw, ref ParseState state, ref int block ){
		StringBuilder body=new StringBuilder();
		int indent;
		string code="";
		string comment=null;
		int commentPos=-1;
		if( state==ParseState.BlockComment ){
			indent=block;
			body.Append('\x0f');
		}else{
			// A large start value means no code has been seen yet; a blank line keeps it and ends
			// in Idle.
			indent=10000;
			state=ParseState.Indent;
		}
		int pos=0;
		for( int i=0; i<raw.Length; ){
			char c=raw[i];
			if( c < ' ' ){
				if( c=='\t' ){
					switch( state ){
						case ParseState.SingleQuote:
						case ParseState.DoubleQuote:
							// "\t"にします
							body.Append("\\t");
							pos+=2;
							break;
						case ParseState.BlockComment:
						case ParseState.Body:
							// 特殊なルールでタブ幅に展開します
							do{
								if( pos>=indent ){ body.Append(' '); }
								pos++;
							}while( (pos%4)!=0 );
							break;
						default:
							// 単にタブ幅に展開します
							do{
								body.Append(' ');
								pos++;
							}while( (pos%4)!=0 );
							break;
					}
					i++;
					continue;
				}else if( c=='\n' ){
					switch( state ){
					case ParseState.SingleQuote:
						// シングルクォートよりは簡易的な対応
						body.Append('\x0e');
						state=ParseState.Body;
						body.Append('\'');
						continue;
					case ParseState.Body:
						// 改行で分割します
						code+=body.ToString().TrimEnd()+'\n';
						body=new StringBuilder();
						pos=0;
						i++;	
						continue;
					default:
						// それ以外では捨てます
						i++;
						continue;
					}
				}else{
					// 非表示文字をエンコードします
					switch( state ){
						case ParseState.SingleQuote:
						case ParseState.DoubleQuote:
							body.Append('\\');
							// Control characters in literals become three-digit octal escapes,
							// e.g. 0x01 gives \001; in other states they are dropped.
							body.Append((char)((c>>6)+0x30));
							body.Append((char)(((c>>3)&7)+0x30));
							body.Append((char)((c&7)+0x30));
							pos+=4;
							break;
					}
					i++;
					continue;
				}
			}else{
				int n=(i+1)<raw.Length ? raw[i+1] : '\x00';
				switch( state ){
				case ParseState.Indent:
					if( c==' ' ){
						pos++;
					}else if( c==(char)0x3000 ){	// Ｕ＋３０００の全角空白
						pos+=2;
					}else{
						// The first visible column becomes the indent; continue re-reads this
						// character in Body.
						indent=pos;
						body=new StringBuilder();
						state=ParseState.Body;
						continue;
					}
					break;
				case ParseState.SingleQuote:
				case ParseState.DoubleQuote:
					if( ( state==ParseState.DoubleQuote && c=='"'  ) ||
						( state==ParseState.SingleQuote && c=='\'' ) ){
						body.Append('\x0e');
						state=ParseState.Body;
						body.Append(c);
						pos++;
					}else if( c=='\\' && ' '<=n && n<'\x7f' ){
						// 特殊記号をエスケープします
						body.Append('\\');
						body.Append((char)n);
						pos+=2;
						i+=2;
						continue;
					}else{
						body.Append(c);
						pos+=CharWidth.Get(c);
					}
					break;
				case ParseState.BlockComment:
					if( c==' ' ){
						if( pos>=indent ){ body.Append(' '); }
						pos++;
					}else if( c==(char)0x3000 ){	// Ｕ＋３０００の全角空白
						for( int j=0; j<2; j++ ){
							if( pos>=indent ){ body.Append(' '); }
							pos++;
						}
					}else if( c=='*' && n=='/' ){
						// Indent shrinks to the leftmost visible comment column so later comment
						// lines keep their relative layout.
						if( pos<indent ) indent=pos;
						body.Append('\x0e');
						state=ParseState.Body;
						body.Append("*/");
						pos+=2;
						i+=2;
						continue;
					}else{
						if( pos<indent ) indent=pos;
						body.Append(c);
						pos+=CharWidth.Get(c);
					}
					break;
				case ParseState.Body:
					if( c==' ' ){
						if( pos>=indent ){ body.Append(' '); }
						pos++;
					}else if( c==(char)0x3000 ){	// Ｕ＋３０００の全角空白
						for( int j=0; j<2; j++ ){
							if( pos>=indent ){ body.Append(' '); }
							pos++;
						}
					}else if( c=='/' && n=='/' ){
						// Code before // is trimmed; the comment's start column is kept so its
						// alignment can be restored.
						code+=body.ToString().TrimEnd();
						commentPos=pos;
						pos+=2;
						i+=2;
						state=ParseState.LineComment;
						body=new StringBuilder();
						continue;
					}else if( c=='/' && n=='*' ){
						block=pos;
						body.Append("/*");
						pos+=2;
						i+=2;
						state=ParseState.BlockComment;
						body.Append('\x0f');
						continue;
					}else if( c=='"' || c=='\'' ){
						body.Append(c);
						pos++;
						state=( c=='"' ? ParseState.DoubleQuote : ParseState.SingleQuote );
						body.Append('\x0f');
					}else{
						body.Append(c);
						pos+=CharWidth.Get(c);
					}
					break;
				case ParseState.LineComment:
					if( c==(char)0x3000 ){	// Ｕ＋３０００の全角空白
						body.Append("  ");
						pos+=2;
					}else{
						body.Append(c);
						pos+=CharWidth.Get(c);
					}
					break;
				}
			}
			i++;
		}

		// 終端処理
		switch( state ){
			// An unclosed literal is closed with 0x0e and its quote; an open block comment is
			// closed in the text, but state stays BlockComment for the next line.
			case ParseState.Indent:
				state=ParseState.Idle;
				break;
			case ParseState.SingleQuote:
			case ParseState.DoubleQuote:
				body.Append('\x0e');
				body.Append(state==ParseState.DoubleQuote ? '"' : '\'' );
				code+=body.ToString();
				state=ParseState.Idle;
				break;
			case ParseState.BlockComment:
				body.Append('\x0e');
				code+=body.ToString();
				break;
			case ParseState.Body:
				code+=body.ToString();
				state=ParseState.Idle;
				break;
			case ParseState.LineComment:
				comment=body.ToString();
				state=ParseState.Idle;
				break;
		}
		return new Line(indent,code,comment,commentPos);
	}

	public static List<string> LinesToText( List<Line> lines ){
		List<string> text=new List<string>();
		foreach( Line line in lines ){
			if( line.IsEmpty ){ text.Add(""); continue; }
			Convert(text,line);
		}
		return text;
	}

	static void Convert( List<string> text ,Line line ){
		StringBuilder dest=new StringBuilder();
		int pos=0;
		if( line.Body!=null ){
			dest.Append(' ',line.Indent);
			pos=line.Indent;
			for( int i=0; i<line.Body.Length; i++ ){
				char c=line.Body[i];
				if( c<' ' ){
					if( c=='\n' ){
						// Each '\n' ends an output line and the next starts at the same indent;
						// preprocessor lines get " \" back as their continuation.
						if( line.IsPreprocess ){
							dest.Append(" \\");
						}
						text.Add(dest.ToString());
						dest=new StringBuilder();
						dest.Append(' ',line.Indent);
						pos=line.Indent;
					}
					continue;
				}
				dest.Append(c);
				pos+=CharWidth.Get(c);
			}
			if( line.Comment!=null ){
				dest.Append(' ');
				pos+=1;
			}
		}
		if( line.Comment!=null ){
			// Pads out to the stored comment column, e.g. code ending at column 9 plus the
			// separator gives pos 10, and CommentPos 16 adds 6 spaces.
			if( line.CommentPos>pos ){
				dest.Append(' ',line.CommentPos-pos);
			}
			dest.Append("//");
			dest.Append(line.Comment);
		}
		text.Add(dest.ToString());
	}
}
}
