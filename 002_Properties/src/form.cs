using System.Windows.Forms;
using Melnovan.CBrush.Properties;

namespace Melnovan.CBrush {
partial class MainForm : Form {

	#region Uility
	readonly BrushUtility utility=new BrushUtility();

	void AddBrush( string group, IBrush brush, string name ){
		ListViewGroup grp=listView.Groups[group];
		if( grp==null ){
			AddGroup("","その他");
			grp=listView.Groups["その他"];
		}
		ListViewItem item=grp.Items[name];
		if( item==null ){
			item=new ListViewItem(name,name);
			item.Group=grp;
			listView.Items.Add(item);
		}
		item.Tag=brush;
	}

	void AddGroup( string group, string name ){
		ListViewGroup grp=listView.Groups[name];
		if( grp==null ){
			grp=new ListViewGroup(name,name);
			listView.Groups.Add(grp);
		}
	}
	#endregion

}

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
