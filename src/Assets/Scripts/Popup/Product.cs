/*
 * Serializable table entry keyed by a string ID, with localized name and description, type, count
 * and a consumable flag.
 */
using UnityEngine;
using System;

[Serializable]
public class Product : EL_IDMapValue<string> {
	public string ID;
	
	public Localize.String Name;
	
	public ProductType Type;
	
	public int Count;
	
	public Localize.String Description;
	
	public bool IsConsumable;
	
	public string GetID() {
		return ID;
	}
}
