/*
 * Reads and writes text files as lists of lines in the system default encoding. Compare checks two
 * line lists element by element and treats two nulls as equal.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Melnovan.CBrush {

// ファイルから行リストのインタフェース
static class TextUtility{

	// テキスト比較ユーティリティ
	public static bool Compare( List<string> left ,List<string> right ){
		if( left==null && right==null ){ return true; }
		if( left==null || right==null ){ return false; }
		if( left.Count!=right.Count ){ return false; }
		for( int i=0; i<right.Count; i++ ){
			if( left[i]!=right[i] ){ return false; }
		}
		return true;
	}

	// テキストファイルを読む
	public static List<string> Read(string path) {
		List<string> list=new List<string>();
		StreamReader sr=new StreamReader(path, Encoding.Default);
		while( true ){
			string line=sr.ReadLine();
			if( line==null ){ break; }
			list.Add(line);
		}
		sr.Close();
		return list;
	}
	
	// テキストファイルを書く
	public static void Write(List<string> text,string path) {
		// Writes to path.tmp first, then replaces the target and keeps its previous content as
		// path.bak. When no file exists yet, the temp file is simply moved into place.
		FileInfo temp=new FileInfo(path+".tmp");
		StreamWriter sw=new StreamWriter(temp.FullName,false,Encoding.Default);
		foreach ( string line in text ){
			sw.WriteLine(line);
		}
		sw.Close();
		if( File.Exists(path) ){ temp.Replace(path,path+".bak"); }
		else{ temp.MoveTo(path); }
	}
}
}
