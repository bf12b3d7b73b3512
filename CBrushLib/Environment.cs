/*
 * Stores values in one dictionary under the upper-cased key, so "width" and "WIDTH" reach the same
 * entry. The typed getters read that entry, convert it, and return the caller's default when the
 * key is missing or conversion throws.
 */
using System;

namespace Melnovan.CBrush
{
	/// <summary>
	/// 環境を表します。キーは小文字と大文字を区別しません
	/// </summary>
	public class Environment
	{
		System.Collections.Generic.Dictionary<string, object> table = new System.Collections.Generic.Dictionary<string, object>();
		
		/// <summary>
		/// 環境を生成します
		/// </summary>
		public Environment()
		{
		}
		
		/// <summary>
		/// 指定したキーにある環境値を取得または設定します
		/// </summary>
		public object this[string key]
		{
			get {
				// A missing key throws KeyNotFoundException here, because no default applies.
				return table[key.ToUpper()];
			}
			set {
				table[key.ToUpper()] = value;
			}
		}
		
		/// <summary>
		/// 指定したキーにある環境値を文字列として取得します
		/// </summary>
		/// <param name="key">取得したいキー</param>
		/// <param name="defval">指定したキーに値が設定されていない場合に返す値</param>
		public string GetStr(string key, string defval)
		{
			try {
				return table[key.ToUpper()].ToString();
			} catch (Exception ) {
				return defval;
			}
		}
		
		/// <summary>
		/// 指定したキーにある環境値をInt32として取得します
		/// </summary>
		/// <param name="key">取得したいキー</param>
		/// <param name="defval">指定したキーに値が設定されていない場合に返す値</param>
		public int GetInt(string key, int defval)
		{
			try {
				object val = table[key.ToUpper()];
				if (val is string) {
					// Numeric strings are rounded half to even, so "2.5" gives 2 and "3.5" gives
					// 4.
					return (int)Math.Round(double.Parse((string)val));
				} else {
					// Unboxing needs an exact int, so a stored double throws and the default is
					// returned.
					return (int)val;
				}
			} catch (Exception ) {
				return defval;
			}
		}
		
		/// <summary>
		/// 指定したキーにある環境値をDoubleとして取得します
		/// </summary>
		/// <param name="key">取得したいキー</param>
		/// <param name="defval">指定したキーに値が設定されていない場合に返す値</param>
		public double GetDouble(string key, double defval)
		{
			try {
				object val = table[key.ToUpper()];
				if (val is string) {
					return double.Parse((string)val);
				} else {
					// Likewise, a stored int is not unboxed as double and yields the default.
					return (double)val;
				}
			} catch (Exception ) {
				return defval;
			}
		}
	}
}
