/*
 * An INowProvider that always returns the fixed time given to its constructor.
 */
using System;

namespace SharedCS
{
	public class FakeNowProvider : INowProvider
	{
		private DateTime _now;
		public FakeNowProvider (DateTime now)
		{
			_now = now;
		}

		public DateTime Now {
			get {return _now; }
		}
	}
}
