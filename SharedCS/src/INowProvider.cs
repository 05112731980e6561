/*
 * Source of the current time, passed in instead of reading the clock.
 */
using System;

namespace SharedCS
{
    public interface INowProvider
    {
        DateTime Now { get; }
    }
}
