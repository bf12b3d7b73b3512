/*
 * A brush that runs a list of named brushes from a shared dictionary in order, with each brush's
 * output lines fed to the next.
 */
using System;
using System.Collections.Generic;

namespace Melnovan.CBrush{
class MacroBrush : IBrush{
	public readonly Dictionary<string,IBrush> Brushes;
	private bool busy;
	private readonly List<string> list=new List<string>();

	public MacroBrush( Dictionary<string,IBrush> brushes ){
		Brushes=brushes;
	}
	public void Add( string name ){
		list.Add(name);
	}
	public int Length {
		get{return list.Count;}
	}
	public string this[ int n ]{
		get{ return list[n]; }
	}
	public string GetDescription(){
		return null;
	}
	public List<Line> Exec( List<Line> lines ,Environment env ){
		// The busy flag makes a macro that reaches itself again throw instead of recursing. The
		// finally block clears the flag after a failure too.
		if( busy ) throw new Exception();
		busy=true;
		try{
			foreach( string name in list ){
				IBrush brush=Brushes[name];
				lines=brush.Exec(lines,env);
			}
		}catch( Exception e ){
			throw e;
		}finally{
			busy=false;
		}
		return lines;
	}
}
}
