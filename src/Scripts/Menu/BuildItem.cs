/*
 * Wraps equipment data (blade, grip, mask, robe) and stackable items behind one interface, for
 * buying, crafting and selling with soul and materials. The abstract class holds the shared rules:
 * stackable items can only be sold, and equipment can only be created, once. Each subclass
 * forwards ID, name, price, stats and ownership to the object it holds. Sell, CreateSoul and
 * CreateMaterial check first, then change the player's soul or counts, then call GameData.Save.
 */
using UnityEngine;

// アイテムを作成するための素材
[System.Serializable]
public class BuildMaterial
{
	public int ID; // 素材ID
	public int Count; // 個数
}

// 建造物共通インターフェース
public abstract class BuildItem
{
	// アイテムID
	public abstract int GetID();
	// アイテム名
	public abstract string GetName();
	// 説明
	public abstract string GetDescription();
	// 価値
	public abstract int GetPrice();
	// 小アイコン名
	public abstract UI_ResourceType GetSmallIconType();
	// 大アイコン名
	public abstract UI_ResourceType GetLargeIconType();

	// 初期化します
	public static BuildItem Create(Blade iBlade)
	{
		// Each overload picks the wrapper matching its data type.
		return new BuildItem_Blade(iBlade);
	}
	public static BuildItem Create(Grip iGrip)
	{
		return new BuildItem_Grip(iGrip);
	}
	public static BuildItem Create(Mask iMask)
	{
		return new BuildItem_Mask(iMask);
	}
	public static BuildItem Create(Robe iRobe)
	{
		return new BuildItem_Robe(iRobe);
	}
	public static BuildItem Create(Item iItem)
	{
		return new BuildItem_Item(iItem);
	}

	// 重ね置き可能か
	public virtual bool IsStackable()
	{
		return false;
	}

	// 装備しているか
	public virtual bool IsEquipped()
	{
		return false;
	}
	public virtual void Equipped()
	{
	}
	// 所持数
	public virtual int GetPossessCount()
	{
		return 0;
	}
	public virtual void AddPossessCount(int iCount)
	{
	}
	// 所持可能な最大数か
	public virtual bool IsPossessMax()
	{
		// This default suits unlock-based equipment, whose count is only ever 0 or 1. Stackable
		// items override it with Item.POSSESS_MAX.
		return (GetPossessCount() == 1);
	}

	// 表示するパラメータ
	public virtual UI_EquipParameter.Type GetSpec()
	{
		return UI_EquipParameter.Type.HP;
	}
	// パラメータ文字列
	public virtual string GetSpecFormat()
	{
		// Rounds the value to a whole number; grip and mask use three decimals instead.
		return "{0:0}";
	}
	// パラメータの値
	public virtual float GetParameter()
	{
		return 0f;
	}

	// 要素素材
	public virtual BuildMaterial[] GetMaterials()
	{
		// Equipment wrappers return their data's Materials; BuildItem_Item keeps this null.
		return null;
	}

	// 売れるか
	public bool IsSellable()
	{
		// 重ね置き不可能
		if (!IsStackable())
		{
			// Only stackable items with a positive count can be sold, so equipment is never
			// sellable.
			return false;
		}
		// 持っていない
		if (GetPossessCount() == 0)
		{
			return false;
		}
		return true;
	}
	// 作れるか
	public bool IsCreatable()
	{
		// 重ね置き可能
		if (IsStackable())
		{
			// Only equipment that is not yet owned can be created; stackable items always return
			// false here.
			return false;
		}
		// 持ち切っている
		if (IsPossessMax())
		{
			return false;
		}
		return true;
	}

	// ソウルが足りているか
	public bool IsEnoughSoul()
	{
		// 必用ソウル <= 所持ソウル
		return GetPrice() <= Player.GetMyself().GetSoul();
	}
	// 素材が足りているか
	public bool IsEnoughMateirals()
	{
		// 各素材を取得します
		BuildMaterial[] materials = GetMaterials();
		// Passes only if every entry is covered. A missing item fails and an empty array passes;
		// for example, needing 3 of ID 5 while holding 2 returns false.
		foreach (BuildMaterial m in materials)
		{
			// 素材アイテムを取得します
			Item item = Items.GetItem(m.ID);
			if (item == null)
			{
				return false;
			}
			// 必用な素材 <= 所持素材
			if (item.GetPossessCount() < m.Count)
			{
				return false;
			}
		}
		return true;
	}

	// 売る
	public bool Sell()
	{
		// 売れない
		if (!IsSellable())
		{
			return false;
		}

		// 価値をソウルに交換し
		// 所持数を減らします
		Player.GetMyself().AddSoul(GetPrice());
		// For stackable items this subtracts one from the count before the game data is saved.
		AddPossessCount(-1);

		// 共通情報を保存します
		GameData.Save(false);

		return true;
	}
	// ソウルで作る
	public bool CreateSoul()
	{
		// 作れない
		if (!IsCreatable())
		{
			return false;
		}
		// ソウルが足りない
		if (!IsEnoughSoul())
		{
			return false;
		}

		// ソウルを支払って
		// アイテムを追加します
		Player.GetMyself().AddSoul(-GetPrice());
		// Adding +1 unlocks equipment. Soul was deducted on the line before, and both checks ran
		// first, so a failed call changes nothing.
		AddPossessCount(+1);

		// 共通情報を保存します
		GameData.Save(false);

		return true;
	}
	// 素材で作る
	public bool CreateMaterial()
	{
		// 作れない
		if (!IsCreatable())
		{
			return false;
		}
		// 素材が足りない
		if (!IsEnoughMateirals())
		{
			return false;
		}

		// 素材アイテムを使用して
		// 作成アイテムを追加します
		BuildMaterial[] materials = GetMaterials();
		// Every material was checked before any is consumed, so a shortfall never leaves a partial
		// deduction.
		foreach (BuildMaterial m in materials)
		{
			Items.GetItem(m.ID).AddPossessCount(-m.Count);
		}
		AddPossessCount(+1);

		// 共通情報を保存します
		GameData.Save(false);

		return true;
	}

}

// 建造物剣
public class BuildItem_Blade : BuildItem
{
	private Blade mBlade = null; // 参照

	// 初期化
	public BuildItem_Blade(Blade iBlade)
	{
		mBlade = iBlade;
	}

	// アイテムID
	public override int GetID()
	{
		return mBlade.ID;
	}
	// アイテム名
	public override string GetName()
	{
		return mBlade.Name;
	}
	// 説明
	public override string GetDescription()
	{
		return mBlade.Description;
	}
	// 価値
	public override int GetPrice()
	{
		return mBlade.Price;
	}
	// 小アイコン名
	public override UI_ResourceType GetSmallIconType()
	{
		return UI_ResourceType.BLADE_ICON;
	}
	// 大アイコン名
	public override UI_ResourceType GetLargeIconType()
	{
		return UI_ResourceType.BLADE_ICON;
	}
	// 装備？
	public override bool IsEquipped()
	{
		// The blade counts as equipped when the player's current blade ID matches this one.
		return (Player.GetMyself().GetBladeID() == GetID());
	}
	public override void Equipped()
	{
		Player.GetMyself().SetBlade(mBlade);
	}
	// 所持数
	public override int GetPossessCount()
	{
		// Ownership is the unlock flag, so the count is only ever 0 or 1.
		return (mBlade.IsUnlocked() ? 1 : 0);
	}
	public override void AddPossessCount(int iCount)
	{
		// Any positive amount unlocks and zero or negative locks: +1 from creation unlocks, while
		// -1 would lock.
		mBlade.SetUnlocked(iCount > 0);
	}
	// 表示するパラメータ
	public override UI_EquipParameter.Type GetSpec()
	{
		return UI_EquipParameter.Type.ATTACK;
	}
	// パラメータの値
	public override float GetParameter()
	{
		return mBlade.Attack;
	}

	// 素材
	public override BuildMaterial[] GetMaterials()
	{
		return mBlade.Materials;
	}
}
// 建造物装備
public class BuildItem_Grip : BuildItem
{
	private Grip mGrip = null; // 参照

	// 初期化
	public BuildItem_Grip(Grip iGrip)
	{
		mGrip = iGrip;
	}

	// アイテムID
	public override int GetID()
	{
		return mGrip.ID;
	}
	// アイテム名
	public override string GetName()
	{
		return mGrip.Name;
	}
	// 説明
	public override string GetDescription()
	{
		return mGrip.Description;
	}
	// 価値
	public override int GetPrice()
	{
		return mGrip.Price;
	}
	// 小アイコン名
	public override UI_ResourceType GetSmallIconType()
	{
		return UI_ResourceType.GRIP_ICON;
	}
	// 大アイコン名
	public override UI_ResourceType GetLargeIconType()
	{
		return UI_ResourceType.GRIP_ICON;
	}
	// 装備？
	public override bool IsEquipped()
	{
		return (Player.GetMyself().GetGripID() == GetID());
	}
	public override void Equipped()
	{
		Player.GetMyself().SetGrip(mGrip);
	}
	// 所持数
	public override int GetPossessCount()
	{
		return (mGrip.IsUnlocked() ? 1 : 0);
	}
	public override void AddPossessCount(int iCount)
	{
		mGrip.SetUnlocked(iCount > 0);
	}
	// 表示するパラメータ
	public override UI_EquipParameter.Type GetSpec()
	{
		return UI_EquipParameter.Type.ATTACK_SPEED;
	}
	// パラメータ文字列
	public override string GetSpecFormat()
	{
		return "{0:F3}";
	}
	// パラメータの値
	public override float GetParameter()
	{
		return mGrip.AttackSpeed;
	}

	// 素材
	public override BuildMaterial[] GetMaterials()
	{
		return mGrip.Materials;
	}
}
// 建造物マスク
public class BuildItem_Mask : BuildItem
{
	private Mask mMask = null; // 参照

	// 初期化
	public BuildItem_Mask(Mask iMask)
	{
		mMask = iMask;
	}

	// アイテムID
	public override int GetID()
	{
		return mMask.ID;
	}
	// アイテム名
	public override string GetName()
	{
		return mMask.Name;
	}
	// 説明
	public override string GetDescription()
	{
		return mMask.Description;
	}
	// 価値
	public override int GetPrice()
	{
		return mMask.Price;
	}
	// 小アイコン名
	public override UI_ResourceType GetSmallIconType()
	{
		return UI_ResourceType.MASK_ICON;
	}
	// 大アイコン名
	public override UI_ResourceType GetLargeIconType()
	{
		return UI_ResourceType.MASK_ICON;
	}
	// 装備？
	public override bool IsEquipped()
	{
		return (Player.GetMyself().GetMaskID() == GetID());
	}
	public override void Equipped()
	{
		Player.GetMyself().SetMask(mMask);
	}
	// 所持数
	public override int GetPossessCount()
	{
		return (mMask.IsUnlocked() ? 1 : 0);
	}
	public override void AddPossessCount(int iCount)
	{
		mMask.SetUnlocked(iCount > 0);
	}
	// 表示するパラメータ
	public override UI_EquipParameter.Type GetSpec()
	{
		return UI_EquipParameter.Type.SPEED;
	}
	// パラメータ文字列
	public override string GetSpecFormat()
	{
		return "{0:F3}";
	}
	// パラメータの値
	public override float GetParameter()
	{
		return mMask.Speed;
	}

	// 素材
	public override BuildMaterial[] GetMaterials()
	{
		return mMask.Materials;
	}
}
// 建造物ローブ
public class BuildItem_Robe : BuildItem
{
	private Robe mRobe = null; // 参照

	// 初期化
	public BuildItem_Robe(Robe iRobe)
	{
		mRobe = iRobe;
	}

	// アイテムID
	public override int GetID()
	{
		return mRobe.ID;
	}
	// アイテム名
	public override string GetName()
	{
		return mRobe.Name;
	}
	// 説明
	public override string GetDescription()
	{
		return mRobe.Description;
	}
	// 価値
	public override int GetPrice()
	{
		return mRobe.Price;
	}
	// 小アイコン名
	public override UI_ResourceType GetSmallIconType()
	{
		return UI_ResourceType.ROBE_ICON;
	}
	// 大アイコン名
	public override UI_ResourceType GetLargeIconType()
	{
		return UI_ResourceType.ROBE_ICON;
	}
	// 装備？
	public override bool IsEquipped()
	{
		return (Player.GetMyself().GetRobeID() == GetID());
	}
	public override void Equipped()
	{
		Player.GetMyself().SetRobe(mRobe);
	}
	// 所持数
	public override int GetPossessCount()
	{
		return (mRobe.IsUnlocked() ? 1 : 0);
	}
	public override void AddPossessCount(int iCount)
	{
		mRobe.SetUnlocked(iCount > 0);
	}
	// 表示するパラメータ
	public override UI_EquipParameter.Type GetSpec()
	{
		return UI_EquipParameter.Type.HP;
	}
	// パラメータの値
	public override float GetParameter()
	{
		return mRobe.HP;
	}

	// 素材
	public override BuildMaterial[] GetMaterials()
	{
		return mRobe.Materials;
	}
}
// 建造物アイテム
public class BuildItem_Item : BuildItem
{
	private Item mItem = null; // 参照

	// 初期化
	public BuildItem_Item(Item iItem)
	{
		mItem = iItem;
	}

	// アイテムID
	public override int GetID()
	{
		return mItem.ID;
	}
	// アイテム名
	public override string GetName()
	{
		return mItem.Name;
	}
	// 説明
	public override string GetDescription()
	{
		return mItem.Description;
	}
	// 価値
	public override int GetPrice()
	{
		return mItem.Price;
	}
	// 小アイコン名
	public override UI_ResourceType GetSmallIconType()
	{
		// Items are the only kind with separate small and large icons.
		return UI_ResourceType.ITEM_SMALL_ICON;
	}
	// 大アイコン名
	public override UI_ResourceType GetLargeIconType()
	{
		return UI_ResourceType.ITEM_LARGE_ICON;
	}
	// 重ね置き可能か
	public override bool IsStackable()
	{
		return true;
	}
	// 所持数
	public override int GetPossessCount()
	{
		return mItem.GetPossessCount();
	}
	// 所持可能な最大数か
	public override bool IsPossessMax()
	{
		// Items are full at Item.POSSESS_MAX rather than at 1.
		return (GetPossessCount() == Item.POSSESS_MAX);
	}
	public override void AddPossessCount(int iCount)
	{
		mItem.AddPossessCount(iCount);
	}
}
