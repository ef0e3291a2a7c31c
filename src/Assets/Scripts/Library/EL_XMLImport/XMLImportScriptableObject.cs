/*
 * Generic singleton base for XML-loaded data; Import passes this instance and the assigned
 * TextAsset's text to EL_XMLImportUtility.Import.
 */
using UnityEngine;

public abstract class XMLImportSingleton<T_TYPE> : Singleton<T_TYPE>, EL_IXMLImport where T_TYPE : XMLImportSingleton<T_TYPE>
{
    public TextAsset XML;

    protected XMLImportSingleton() : base()
    {
    }

    public void Import()
    {
        EL_XMLImportUtility.Import(this, XML.text);
    }

    public void Export()
    {
    }
}
