// Stand-in for Unity's UnityEngine.SocialPlatforms API: the interfaces and the Local platform (signs in locally, keeps reported achievements).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Only the sign-in members are declared here, while Unity's ILocalUser also extends
	/// IUserProfile and adds friends, underage and a sign-in callback that takes an error string.
	/// </summary>
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	/// <summary>
	/// Unity's IAchievement also has percentCompleted, hidden and ReportProgress. In this stub,
	/// percentCompleted exists only on the Achievement class.
	/// </summary>
	public interface IAchievement
	{
		string id { get; }
		bool completed { get; }
		DateTime lastReportedDate { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
	}

	// the platform Social uses until another is activated
	public class Local : ISocialPlatform
	{
		LocalUser m_localUser = new LocalUser();
		Dictionary<string, Achievement> m_dictAchievements = new Dictionary<string, Achievement>();

		public ILocalUser localUser { get { return m_localUser; } }

		// keeps the highest progress reported per id, dated when it rose
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Achievement achievement;
			if (!m_dictAchievements.TryGetValue(achievementID, out achievement))
			{
				achievement = new Achievement(achievementID);
				m_dictAchievements[achievementID] = achievement;
			}
			if (achievement.lastReportedDate == DateTime.MinValue || progress > achievement.percentCompleted)
			{
				achievement.percentCompleted = progress;
				achievement.SetLastReportedDate(DateTime.Now);
			}
			if (callback != null) callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			List<IAchievement> list = new List<IAchievement>();
			foreach (Achievement achievement in m_dictAchievements.Values) list.Add(achievement.Copy());
			if (callback != null) callback(list.ToArray());
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Social: ShowAchievementsUI (" + m_dictAchievements.Count + " achievements reported)");
		}
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		bool m_bAuthenticated = false;

		public bool authenticated { get { return m_bAuthenticated; } }

		// the answer comes on the next frame, as a device's sign-in does
		public void Authenticate(Action<bool> callback)
		{
			DeviceAnswer.onNextFrame("SignIn", () => { m_bAuthenticated = true; if (callback != null) callback(true); });
		}
	}

	// a device's answer to a request: it runs on the next frame, after the caller has returned
	internal class DeviceAnswer : MonoBehaviour
	{
		internal Action m_callback;

		internal static void onNextFrame(string strName, Action callback)
		{
			GameObject go = new GameObject(strName);
			Object.DontDestroyOnLoad(go);
			go.AddComponent<DeviceAnswer>().m_callback = callback;
		}

		void Update()
		{
			Object.Destroy(gameObject);
			m_callback();
		}
	}

	public class Achievement : IAchievement
	{
		DateTime m_lastReportedDate = DateTime.MinValue;

		public Achievement(string id)
		{
			this.id = id;
		}

		public string id { get; private set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100.0; } }
		public DateTime lastReportedDate { get { return m_lastReportedDate; } }

		public void SetLastReportedDate(DateTime date)
		{
			m_lastReportedDate = date;
		}

		public Achievement Copy()
		{
			Achievement copy = new Achievement(id);
			copy.percentCompleted = percentCompleted;
			copy.m_lastReportedDate = m_lastReportedDate;
			return copy;
		}
	}
}
