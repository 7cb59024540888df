// Stand-in for the leaderboard service (UnityEngine.Social, UnityEngine.SocialPlatforms), a sign-in
// service that is not rebuilt: the local player signs in at once; scores are kept per leaderboard
// id in memory; ShowLeaderboardUI prints them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {

	public interface IScore {
		string leaderboardID { get; }
		long value { get; }
	}

	public interface IAchievement {
	}

	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ILeaderboard {
		string id { get; set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}
}

namespace UnityEngine {

	public static class Social {
		class Score : IScore {
			public string leaderboardID { get; set; }
			public long value { get; set; }
			public override string ToString() => leaderboardID + ": " + value;
		}

		class LocalUser : ILocalUser {
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback) {
				authenticated = true;
				callback(true);
			}
		}

		class Leaderboard : ILeaderboard {
			public string id { get; set; }
			public IScore[] scores { get; private set; } = new IScore[0];
			public void LoadScores(Action<bool> callback) {
				scores = reported.Where(s => s.leaderboardID == id).ToArray();
				callback(true);
			}
		}

		static readonly List<Score> reported = new List<Score>();
		public static ILocalUser localUser { get; private set; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			reported.RemoveAll(s => s.leaderboardID == board);
			reported.Add(new Score { leaderboardID = board, value = score });
			Debug.Log("[leaderboard] score reported: " + score);
			callback?.Invoke(true);
		}

		public static ILeaderboard CreateLeaderboard() => new Leaderboard();

		/// <summary>
		/// Only logs the reported scores, where Unity's ShowLeaderboardUI opens the active social
		/// platform's leaderboard screen.
		/// </summary>
		public static void ShowLeaderboardUI() {
			Debug.Log("[leaderboard] shows " + string.Join(", ", reported));
		}
	}
}
