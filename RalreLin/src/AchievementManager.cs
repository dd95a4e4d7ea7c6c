/*
 * Keeps a static registry of achievements keyed by title, plus a running total of points earned.
 * Initialize must run before any add, remove or complete call, since it creates the dictionary;
 * Engine.Initialize calls it. Update and Shutdown currently do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalreLin
{
    public static class AchievementManager
    {
        #region Properties

        //Total points gained from achievements
        private static int AchievementPoints { get; set; }

        //Collection of all the achievements
        private static Dictionary<string, Achievement> Achievements { get; set; }

        #endregion Properties

        #region Methods

        //Initializes the AchievementManager
        public static void Initialize()
        {
            // Running this again discards every registered achievement and resets the total to
            // zero.
            AchievementPoints = 0;
            Achievements = new Dictionary<string, Achievement>();
        }

        public static void Update()
        {
        }

        //Cleansup the AchievementManager
        public static void Shutdown()
        {
        }

        //Add an achievement
        public static void AddAchievement(string title, string desc, string thumbnailFileName, int pointsValue, bool isHidden = false)
        {
            // Titles are the keys, so a second achievement with the same title throws rather than
            // replacing the first.
            if (Achievements.ContainsKey(title))
                throw new Exception("Achievement with title " + title + " already exists.");
            Achievements.Add(title, new Achievement(title, desc, thumbnailFileName, pointsValue, isHidden));
        }

        //Add an achievement without a thumbnail
        public static void AddAchievement(string title, string desc, int pointsValue, bool isHidden = false)
        {
            if (Achievements.ContainsKey(title))
                throw new Exception("Achievement with title " + title + " already exists.");
            Achievements.Add(title, new Achievement(title, desc, pointsValue, isHidden));
        }

        //Remove an achievement based on title
        public static void RemoveAchievement(string title)
        {
            if (!Achievements.ContainsKey(title))
                throw new Exception("Achievement with title " + title + " does not exist.");
            // Removing an achievement does not subtract points it already added to the total.
            Achievements.Remove(title);
        }

        //Mark an achievement as completed based on title
        public static void CompleteAchievement(string title)
        {
            if (!Achievements.ContainsKey(title))
                throw new Exception("Achievement with title " + title + " does not exist.");
            // Points are counted once per achievement: completing a 10-point achievement twice
            // raises the total by only 10, since the second call finds IsCompleted already true.
            if(!Achievements[title].IsCompleted)
            {
                Achievements[title].IsCompleted = true;
                AchievementPoints += Achievements[title].PointsValue;
            }
        }

        #endregion Methods
    }
}
