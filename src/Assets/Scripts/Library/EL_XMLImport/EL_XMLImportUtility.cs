// XML: the root element holds one child element per field, named like the field; a class or struct field holds its own fields the same way.
// An array or List field holds one child element per item, in order, whatever the item element's name: <List><Stage>…</Stage><Stage>…</Stage></List>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

using UnityEngine;

/// <summary>
/// XML を読み込んでフィールドに設定する.
/// 
/// <note>
/// 対象は public か [SerializeField] のフィールド(基底クラスのものも含む).
/// XML にないフィールドは今の値のまま.
/// 数値は InvariantCulture、enum は名前か数値で書く.
/// </note>
/// </summary>
public static class EL_XMLImportUtility {
	//============================================================
	// VARIABLE
	//============================================================
	/// <summary>
	/// フィールドを探す範囲.
	/// </summary>
	private const BindingFlags	FIELD_FLAGS	= BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	//============================================================
	// GLOBAL METHODS
	//============================================================
	/// <summary>
	/// XML を読み込んで対象のフィールドに設定する.
	/// </summary>
	/// <param name="iTarget">対象</param>
	/// <param name="iXML">XML テキスト</param>
	public static void Import(EL_IXMLImport iTarget, string iXML) {
		XmlDocument aDocument = new XmlDocument();
		aDocument.LoadXml(iXML);
		ImportFields(iTarget, aDocument.DocumentElement);
	}

	//============================================================
	// PRIVATE METHODS
	//============================================================
	/// <summary>
	/// 子要素を同じ名前のフィールドに設定する.
	/// </summary>
	/// <param name="iTarget">対象(構造体ならボックス化したもの)</param>
	/// <param name="iElement">要素</param>
	private static void ImportFields(object iTarget, XmlElement iElement) {
		foreach(XmlNode aNode in iElement.ChildNodes) {
			XmlElement aElement = aNode as XmlElement;
			if(aElement == null) { continue; }

			FieldInfo aField = FindField(iTarget.GetType(), aElement.Name);
			if(aField == null) { continue; }

			aField.SetValue(iTarget, ImportValue(aField.FieldType, aField.GetValue(iTarget), aElement));
		}
	}

	/// <summary>
	/// 要素から値を作る.
	/// </summary>
	/// <param name="iType">値の型</param>
	/// <param name="iValue">今の値(クラス・構造体はこれに設定する. null なら新しく作る)</param>
	/// <param name="iElement">要素</param>
	/// <returns></returns>
	private static object ImportValue(Type iType, object iValue, XmlElement iElement) {
		if(iType == typeof(string)) {
			return iElement.InnerText;
		}
		if(iType.IsEnum) {
			return Enum.Parse(iType, iElement.InnerText.Trim());
		}
		if(iType.IsPrimitive) {
			return Convert.ChangeType(iElement.InnerText.Trim(), iType, CultureInfo.InvariantCulture);
		}

		// 配列・リスト: 子要素ひとつが要素ひとつ
		if(iType.IsArray) {
			Type				aItemType	= iType.GetElementType();
			List<XmlElement>	aItems		= GetChildElements(iElement);
			Array				aArray		= Array.CreateInstance(aItemType, aItems.Count);
			for(int aIndex = 0; aIndex < aItems.Count; ++aIndex) {
				aArray.SetValue(ImportValue(aItemType, null, aItems[aIndex]), aIndex);
			}
			return aArray;
		}
		if(typeof(IList).IsAssignableFrom(iType) && iType.IsGenericType) {
			Type	aItemType	= iType.GetGenericArguments()[0];
			IList	aList		= (IList)Activator.CreateInstance(iType);
			foreach(XmlElement aItem in GetChildElements(iElement)) {
				aList.Add(ImportValue(aItemType, null, aItem));
			}
			return aList;
		}

		// クラス・構造体: 子要素がフィールド
		object aValue = iValue != null ? iValue : Activator.CreateInstance(iType);
		ImportFields(aValue, iElement);
		return aValue;
	}

	/// <summary>
	/// 名前でフィールドを探す. 基底クラスのものも探す.
	/// </summary>
	/// <param name="iType">型</param>
	/// <param name="iName">フィールド名</param>
	/// <returns>読み込めるフィールドがなければ null</returns>
	private static FieldInfo FindField(Type iType, string iName) {
		for(Type aType = iType; aType != null; aType = aType.BaseType) {
			FieldInfo aField = aType.GetField(iName, FIELD_FLAGS);
			if(aField == null) { continue; }
			if(aField.IsLiteral || aField.IsInitOnly || aField.IsNotSerialized) { return null; }
			if(!aField.IsPublic && !Attribute.IsDefined(aField, typeof(SerializeField))) { return null; }
			return aField;
		}
		return null;
	}

	/// <summary>
	/// 子要素を取得する.
	/// </summary>
	/// <param name="iElement">要素</param>
	/// <returns></returns>
	private static List<XmlElement> GetChildElements(XmlElement iElement) {
		List<XmlElement> aElements = new List<XmlElement>();
		foreach(XmlNode aNode in iElement.ChildNodes) {
			XmlElement aElement = aNode as XmlElement;
			if(aElement != null) { aElements.Add(aElement); }
		}
		return aElements;
	}
}
