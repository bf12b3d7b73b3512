/*
 * Registers brushes as list view items under named groups; an unknown group falls back to the その他
 * group, and a repeated name reuses its existing item.
 */
using System.Windows.Forms;

namespace Melnovan.CBrush {
partial class MainForm : Form {

	#region Utility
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
			item.Name=name;
			item.Group=grp;
			listView.Items.Add(item);
		}
		// A repeat call for the same name replaces the stored brush.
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
}
