// Stand-in for the plist helper plug-in (PlistManager.ParsePListFile), handing on to plist-cil (Claunia.PropertyList).
using System.Collections;
using System.Collections.Generic;
using Claunia.PropertyList;

public class PlistManager
{
	// Parses property-list text whose root is a dictionary into plist: dict -> Hashtable,
	// array -> ArrayList, string -> string, integer -> int (long past Int32), real -> double,
	// true/false -> bool, date -> DateTime, data -> byte[]. Returns false, leaving plist as it
	// was, when the text isn't a property list with a dictionary at its root.
	public static bool ParsePListFile(string xmlText, ref Hashtable plist)
	{
		if (string.IsNullOrEmpty(xmlText))
			return false;
		NSObject root;
		try
		{
			root = PropertyListParser.Parse(System.Text.Encoding.UTF8.GetBytes(xmlText));
		}
		catch (System.Exception)
		{
			return false;
		}
		Hashtable table = Convert(root) as Hashtable;
		if (table == null)
			return false;
		plist = table;
		return true;
	}

	static object Convert(NSObject value)
	{
		if (value is NSDictionary)
		{
			Hashtable table = new Hashtable();
			foreach (KeyValuePair<string, NSObject> entry in (NSDictionary)value)
				table[entry.Key] = Convert(entry.Value);
			return table;
		}
		if (value is NSArray)
		{
			ArrayList list = new ArrayList();
			foreach (NSObject item in (NSArray)value)
				list.Add(Convert(item));
			return list;
		}
		if (value is NSString)
			return ((NSString)value).Content;
		if (value is NSNumber)
		{
			NSNumber number = (NSNumber)value;
			if (number.isBoolean())
				return number.ToBool();
			if (number.isInteger())
			{
				long whole = number.ToLong();
				if (whole >= int.MinValue && whole <= int.MaxValue)
					return (int)whole;
				return whole;
			}
			return number.ToDouble();
		}
		if (value is NSDate)
			return ((NSDate)value).Date;
		if (value is NSData)
			return ((NSData)value).Bytes;
		return value == null ? null : value.ToString();
	}
}
