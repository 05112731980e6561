using System;

namespace SharedCS
{
    /// <summary>
    /// The real clock behind INowProvider.
    /// </summary>
    public class NowProvider : INowProvider
    {
        public DateTime Now
        {
            get { return DateTime.Now; }
        }
    }
}
