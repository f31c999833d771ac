/*
 * Deep-copies an object by serializing it to an in-memory binary stream and deserializing it back.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


public static class ObjectCopier
{
    public static T Clone<T>( T source )
    {
        // The check uses the generic argument T, not the runtime type of source.
        if( !typeof( T ).IsSerializable ) {
            throw new ArgumentException( "The type must be serializable.", "source" );
        }

        // Don't serialize a null object, simply return the default for that object
        if( Object.ReferenceEquals( source, null ) ) {
            return default( T );
        }

        IFormatter formatter = new BinaryFormatter();
        Stream stream = new MemoryStream();
        using( stream ) {
            formatter.Serialize( stream, source );
            // Rewinds the stream, because serializing leaves its position at the end.
            stream.Seek( 0, SeekOrigin.Begin );
            return (T)formatter.Deserialize( stream );
        }
    }
}
