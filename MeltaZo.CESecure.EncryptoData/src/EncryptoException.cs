/*
 * Adds no fields or behavior; every constructor only forwards its arguments to the matching
 * Exception base constructor.
 */
using System;
using System.Runtime.Serialization;

namespace MeltaZo.CESecure.EncryptoData
{
    [Serializable]
    public class EncryptoException : Exception
    {
        public EncryptoException()
        {
        }

        public EncryptoException(String text)
                : base(text)
        {
        }

        public EncryptoException(String text, Exception exception)
                : base(text, exception)
        {
        }

        /// <summary>
        /// The formatter calls this to rebuild a serialized instance; without it, deserialization
        /// throws, since Exception implements ISerializable.
        /// </summary>
        protected EncryptoException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
