/*
 * Holds one achievement's title, description, point value, optional thumbnail and hidden/completed
 * flags. The thumbnail constructor first runs the plain constructor to set the text fields, then
 * loads the texture from the given file name. IsHidden and IsCompleted can be set only from inside
 * the assembly.
 */
using SDL2;

namespace RalreLin
{
    class Achievement
    {
        #region Properties

        private string title;
        public string Title
        {
            get 
            { 
                // A hidden achievement shows "?" until it is completed, e.g. IsHidden true and
                // IsCompleted false gives "?", and completing it reveals the stored title;
                // Description follows the same rule.
                return IsHidden && !IsCompleted ? "?" : title; 
            }
            private set { title = value; }
        }

        private string description;
        public string Description
        {
            get
            {
                return IsHidden && !IsCompleted ? "?" : description;
            }
            private set { description = value; }
        }

        public Texture Thumbnail { get; private set; }

        public int PointsValue { get; private set; }

        public bool IsHidden { get; internal set; }

        /// <summary>
        /// Starts false and is set true by AchievementManager.CompleteAchievement, which also adds
        /// the points.
        /// </summary>
        public bool IsCompleted { get; internal set; } = false;

        #endregion Properties

        #region Methods

        //Constructor
        public Achievement(string title, string desc, string thumbnailFileName, int pointsValue, bool isHidden = false)
            : this(title, desc, pointsValue, isHidden)
        {
            if (Thumbnail != null) Thumbnail.Destroy();
            Thumbnail = new Texture();
            Thumbnail.Create(thumbnailFileName, SDL.SDL_RendererFlip.SDL_FLIP_NONE);
        }

        public Achievement(string title, string desc, int pointsValue, bool isHidden = false)
        {
            Title = title;
            Description = desc;
            PointsValue = pointsValue;
            IsHidden = isHidden;
        }

        #endregion Methods
    }
}
