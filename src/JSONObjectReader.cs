/*
 * Loads JSON and maps it to a typed object with LitJson, from either an assigned TextAsset or a
 * file under Application.dataPath. The instance Read methods pick the source and fall back to the
 * file path whenever the TextAsset is missing.
 */
using System;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;



[Serializable]
public class JSONObjectReader
{

    public string path;
    public TextAsset textAsset;


    public bool readTextAsset = false;


    public T Read<T>()
    {
        if( readTextAsset && null != textAsset ) {

            return ReadTextAsset<T>();

        } else {

            return ReadPathText<T>();

        }
    }

    /// <summary>
    /// The parameter shadows the readTextAsset field, so this overload ignores the field's setting.
    /// </summary>
    public T Read<T>( bool readTextAsset )
    {
        if( readTextAsset && null != textAsset ) {

            return ReadTextAsset<T>();

        } else {

            return ReadPathText<T>();

        }
    }



    public static T Read<T>( string path )
    {
        // read as string
        StreamReader sr = new StreamReader( Application.dataPath + "/" + path, Encoding.UTF8 );
        string        text = sr.ReadToEnd();
                          sr.Close();

        return JsonMapper.ToObject<T>( text );
    }

    /// <summary>
    /// Returns the raw file text without parsing it.
    /// </summary>
    public static string ReadText( string path )
    {

        StreamReader sr = new StreamReader( Application.dataPath + "/" + path, Encoding.UTF8 );
        string        text = sr.ReadToEnd();
                          sr.Close();

        return text;
    }



    public T ReadPathText<T>()
    {
        // read as string
        StreamReader sr = new StreamReader( Application.dataPath + "/" + path, Encoding.UTF8 );
        string       text = sr.ReadToEnd();
                     sr.Close();

        return JsonMapper.ToObject<T>( text );
    }



    public T ReadTextAsset<T>()
    {
        return JsonMapper.ToObject<T>( textAsset.text );
    }

}
