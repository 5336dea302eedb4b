/*
 * Finds the vineCache child of the app's LocalCacheFolder, returning null instead of throwing when
 * the folder is absent or the lookup fails.
 */
using System;
using System.Threading.Tasks;
using Windows.Storage;

namespace Vine.BackgroundCacheCleanup.Framework
{
    static class FolderHelper
    {
        const string CachedVinesFolder = "vineCache";

        internal static Task<StorageFolder> GetCachedVinesFolderAsync()
        {
            return GetChildFolderAsync(ApplicationData.Current.LocalCacheFolder, CachedVinesFolder);
        }

        internal static async Task<StorageFolder> GetChildFolderAsync(StorageFolder parentFolder, string name)
        {
            StorageFolder folder = null;
            // Any exception leaves folder null, so callers must check for null.
            try
            {
                folder = await parentFolder.GetFolderAsync(name);
            }
            catch
            {
            }
            return folder;
        }
    }
}
