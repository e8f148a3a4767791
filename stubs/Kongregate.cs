// Stand-in for Kongregate's API, the portal's sign-in and stats service: it keeps the stats submitted so
// that they can be read back. It starts not connected, as a guest; the host connects it as the page would.
using System.Collections.Generic;

public static class Kongregate {
	public static bool isConnected;
	public static bool isGuest = true;
	public static string username = "Guest";
	public static Dictionary<string, int> stats = new Dictionary<string, int>();

	public static void SubmitStat(string statName, int value) {
		stats[statName] = value;
	}
}
