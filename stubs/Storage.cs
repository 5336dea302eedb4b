// Stands in for Windows: the app's data, kept in a folder on disk that the host names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Windows.Storage
{
    public enum ApplicationDataLocality
    {
        LocalCache
    }

    public sealed class ApplicationData
    {
        private static ApplicationData _current;
        public static ApplicationData Current
        {
            get { return _current; }
            // Windows gives ApplicationData.Current no setter; this stub lets the host and tests
            // point it at any folder.
            set { _current = value; }
        }

        private readonly string path;

        public ApplicationData(string path)
        {
            this.path = path;
        }

        public ApplicationDataContainer LocalSettings
        {
            get { return new ApplicationDataContainer(Path.Combine(path, "settings.json")); }
        }

        public StorageFolder LocalCacheFolder
        {
            get { return new StorageFolder(Directory.CreateDirectory(Path.Combine(path, "LocalCache")).FullName); }
        }

        public Task ClearAsync(ApplicationDataLocality locality)
        {
            string folder = Path.Combine(path, "LocalCache");
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return Task.CompletedTask;
        }
    }

    public sealed class ApplicationDataContainer
    {
        private readonly string file;

        internal ApplicationDataContainer(string file)
        {
            this.file = file;
        }

        public ApplicationDataContainer Values
        {
            // In Windows, Values is a separate property set; here it is the container itself,
            // backed by one JSON file.
            get { return this; }
        }

        public bool ContainsKey(string key)
        {
            return Read().ContainsKey(key);
        }

        // Values are long ticks or null, read back as a boxed long.
        public object this[string key]
        {
            // A missing key throws KeyNotFoundException here, while Windows returns null.
            get { return Read()[key]; }
            set
            {
                Dictionary<string, long?> values = Read();
                values[key] = (long?)value;
                File.WriteAllText(file, JsonSerializer.Serialize(values));
            }
        }

        private Dictionary<string, long?> Read()
        {
            return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, long?>>(File.ReadAllText(file)) : new Dictionary<string, long?>();
        }
    }

    public sealed class StorageFolder
    {
        private readonly string path;

        internal StorageFolder(string path)
        {
            this.path = path;
        }

        public Task<StorageFolder> GetFolderAsync(string name)
        {
            string child = Path.Combine(path, name);
            if (!Directory.Exists(child))
                return Task.FromException<StorageFolder>(new FileNotFoundException("Folder not found.", child));
            return Task.FromResult(new StorageFolder(child));
        }

        public Task<IReadOnlyList<StorageFile>> GetFilesAsync()
        {
            return Task.FromResult<IReadOnlyList<StorageFile>>(Array.ConvertAll(Directory.GetFiles(path), file => new StorageFile(file)));
        }
    }

    public sealed class StorageFile
    {
        private readonly string path;

        internal StorageFile(string path)
        {
            this.path = path;
        }
    }
}
