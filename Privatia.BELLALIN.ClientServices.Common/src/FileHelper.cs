/*
 * Reads and writes a JSON-serialized value of type T at a file path with Newtonsoft.Json, taking a
 * lock around each file access. The lock field is static in a generic class, so each closed type T
 * has its own lock, and calls using different T do not wait on each other.
 */
using System.IO;
using Newtonsoft.Json;

namespace Privatia.BELLALIN.ClientServices.Common
{
    public static class FileHelper<T>
    {
        private static object fileLocker = new object();

        public static T ReadJsonFile(string path)
        {
            T model = default(T);
            lock (fileLocker)
            {
                if (File.Exists(path))
                {
                    using (StreamReader file = new StreamReader(path))
                    {
                        model = JsonConvert.DeserializeObject<T>(file.ReadToEnd());
                    }
                }
                else
                {
                    // A missing file throws rather than returning default(T).
                    throw new FileNotFoundException(path + " not found");
                }
            }
            return model;
        }

        public static void WriteToJsonFile(string path, T model)
        {
            lock (fileLocker)
            {
                if (File.Exists(path))
                {
                    // The old file is removed before the new one is created, so nothing is left
                    // from its previous content.
                    File.Delete(path);
                }
                using (StreamWriter file = File.CreateText(path))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Serialize(file, model);
                }
            }
        }
    }
}
