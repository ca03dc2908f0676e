using System;
using System.Xml.Serialization;

namespace HYCodeBase.ObjectPersistentSuit
{
    /// <summary>
    /// Holds a value a persistent class keeps in memory only (a Revit object such as a point):
    /// neither the binary nor the XML serializer writes it.
    /// </summary>
    [Serializable]
    public class NoneSerizeElementPacker<T>
    {
        [NonSerialized]
        private T value;

        public NoneSerizeElementPacker()
        {
        }

        public NoneSerizeElementPacker(T value)
        {
            this.value = value;
        }

        [XmlIgnore]
        public T ThisValue => value;
    }
}
