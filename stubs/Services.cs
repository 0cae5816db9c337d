// Stand-ins for the outside services: Google Play games (sign-in and leaderboards), Facebook and
// the billing store. No network: sign-in always succeeds, scores stay in memory, and the store
// answers unpaid unless a test's own call has set it to pay.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager {
	public static readonly GooglePlayManager Instance = new GooglePlayManager();
	public int signIns;
	public readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();

	public void Authenticate() { signIns++; }

	/// <summary>Keeps the best score of each leaderboard.</summary>
	public void reportScore(long score, string leaderboardId) {
		if (!leaderboards.TryGetValue(leaderboardId, out long best) || score > best) leaderboards[leaderboardId] = score;
	}

	public string shown;

	public void ShowLeaderboardUI() {
		shown = string.Join(", ", leaderboards);
		Debug.Log("Leaderboards: " + shown);
	}
}

public static class FacebookManager {
	public static bool isInited;
	public static void Init() { isInited = true; }
}

public static class BillingStore {
	static bool pays;

	/// <summary>For tests only: whether purchases succeed from now on.</summary>
	public static void SetPaysForTest(bool value) { pays = value; }

	/// <summary>The answer comes at the host's next frame.</summary>
	public static void Purchase(string item, Action<bool> answer) {
		bool paid = pays;
		Host.Later(() => answer(paid));
	}
}
