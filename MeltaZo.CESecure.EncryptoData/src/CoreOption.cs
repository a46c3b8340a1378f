namespace MeltaZo.CESecure.EncryptoData
{
    /// <summary>
    /// One option value of a format.
    /// </summary>
    public class CoreOption<T>
    {
        public CoreOption( T value )
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
