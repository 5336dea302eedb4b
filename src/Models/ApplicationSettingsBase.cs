/*
 * Reads and writes values in the app's LocalSettings, storing a DateTime as its Ticks count so it
 * survives as a plain long.
 */
using System;
using Windows.Storage;

namespace Vine.BackgroundCacheCleanup.Models
{
    class ApplicationSettingsBase
    {
        protected DateTime? GetDateTime(string key)
        {
            long? dateLong = GetValue<long?>(key, null);
            // Ticks are read back with Kind set to Utc, whatever kind was saved.
            return (dateLong.HasValue) ? new DateTime(dateLong.Value, DateTimeKind.Utc) : null;
        }
        protected void SetDateTime(string key, DateTime? value)
        {
            if (value.HasValue)
                SetValue(key, value.Value.Ticks);
            else
                SetValue(key, null);
        }
        protected T GetValue<T>(string key, T defaultObj)
        {
            // A missing key returns defaultObj; a stored value is cast directly to T.
            return (ApplicationData.Current.LocalSettings.Values.ContainsKey(key)) ? (T)ApplicationData.Current.LocalSettings.Values[key] : defaultObj;
        }

        protected void SetValue(string key, object obj)
        {
            ApplicationData.Current.LocalSettings.Values[key] = obj;
        }

    }
}
