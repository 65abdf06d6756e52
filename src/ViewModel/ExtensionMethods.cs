/*
 * Deep-copies an object by serializing it into a memory stream with DataContractSerializer and
 * reading it back, so T must be serializable that way.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Linq.Expressions;
using System.IO.Compression;
using ValdeMex.ViewModel;

namespace ValdeMex.ViewModel
{
    public static class ExtensionMethods
    {

        public static T DeepClone<T>(this T a)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Passing true for preserveObjectReferences keeps shared references and cycles
                // shared in the copy.
                DataContractSerializer serializer = new DataContractSerializer(typeof(T), null, int.MaxValue, false, true, null);
                serializer.WriteObject(stream, a);
                // Rewinding is needed because the write leaves the position at the end.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

    }
}
