/*
 * Saves an object graph to a file with BinaryFormatter and reads it back as T; every type in the
 * graph must be [Serializable].
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Torrozo.DataAnalysis.Core
{
    /// <summary>
    /// Writes and reads [Serializable] objects as binary files.
    /// </summary>
    public static class ObjectSerializer
    {
        public static void SerializeObjectToBinaryFile(string fileName, object graph)
        {
            // FileMode.Create replaces an existing file, and the using block closes the stream
            // even when Serialize throws.
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                new BinaryFormatter().Serialize(stream, graph);
            }
        }

        public static T DeserializeObjectFromBinaryFile<T>(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                // If the file holds another type than T, the cast throws InvalidCastException.
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
