// Stand-in for the app-store purchase plug-in: nothing is bought. Only a test's own call to
// MarkBoughtForTest marks an item bought.
using System.Collections.Generic;

public static class DM3D_Purchase
{
	private static readonly HashSet<string> _bought = new HashSet<string>();

	public static bool Init(object listener, string prefix) { return false; }

	public static bool IsPurchased(string item) { return _bought.Contains(item); }

	public static void MarkBoughtForTest(string item) { _bought.Add(item); }

	public static void ClearForTest() { _bought.Clear(); }
}
