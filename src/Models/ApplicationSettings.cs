/*
 * Exposes the last cache-clear time as a nullable UTC DateTime, kept in local settings through the
 * base class.
 */
using System;
using Windows.Storage;

namespace Vine.BackgroundCacheCleanup.Models
{
    sealed class ApplicationSettings : ApplicationSettingsBase
    {
        private static ApplicationSettings _current;
        public static ApplicationSettings Current
        {
            // Created on first access and reused after that.
            get { return (_current ?? (_current = new ApplicationSettings())); }
        }

        public DateTime? LastTimeCacheCleared
        {
            get { return GetDateTime("LastTimeCacheCleared"); }
            set { SetDateTime("LastTimeCacheCleared", value); }
        }
    }
}
