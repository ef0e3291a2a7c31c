/// <summary>
/// XML から読み込めるもの(EL_XMLImportUtility.Import の対象).
/// </summary>
public interface EL_IXMLImport {
}
