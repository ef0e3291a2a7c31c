/*
 * Handles an enemy's death. On entry a death effect is spawned at the enemy's position. Once the
 * death motion stops playing, a soul is dropped, and then either the item table is rolled or a
 * custom item is dropped. Finally the enemy's controller object is destroyed.
 */
using UnityEngine;

public class EnemyState_Death : UnitState_Death
{
	public override void Enter()
	{
		base.Enter();

		// エフェクトを取得する
		EnemyController controller = GetThis<UnitEnemy>().GetController();
		Vector3 position = controller.transform.position;
		Transform prefab = (Transform)Resources.Load("Effects/Death_001", typeof(Transform));
		SceneManager.Instantiate(prefab, null, position, Quaternion.identity);
		prefab = null;
	}

	public override void Update()
	{
		base.Update();
		
		UnitEnemy unit = GetThis<UnitEnemy>();
		EnemyController controller = unit.GetController();
		MotionController motion = controller.GetMotion();
		if (!motion.IsPlaying())
		{
			// 座標設定
			Vector3 position = controller.transform.position + Vector3.up * 0.3f;
			
			// ソウル生成
			SoulController prefab = (SoulController)Resources.Load("Effects/Soul", typeof(SoulController));
			SoulController play = SceneManager.Instantiate(prefab, null, position, Quaternion.identity);
			// Custom enemies drop their custom soul count instead of the one from the enemy data.
			play.SetUp(unit.IsCustom() == false ? unit.GetSoul() : unit.GetCustomSoul());
			
			//アイテムドロップ
			if(!unit.IsCustom()){
				float mod = Player.GetMyself().GetDropRate();
				Enemy.DropItem[] list = unit.GetEnemy().DropItems;
				for(int i = 0; i < list.Length; i++){
					// Each entry is rolled on its own, so several items can drop. For example,
					// Rate 0.05 with a drop-rate modifier of 1.2 gives 600; Random.Range(0, 10000)
					// returns 0 to 9999, so that is a 6% chance. A product of 1 or more always
					// drops.
					int rate = (int)(10000 * (list[i].Rate * mod));
					if(UnityEngine.Random.Range(0, 10000) < rate){
						
						position = controller.transform.position;
						ItemController itemPrefab = (ItemController)Resources.Load("Effects/Item", typeof(ItemController));
						ItemController itemPlay = SceneManager.Instantiate(itemPrefab, null, position, Quaternion.identity);
						itemPlay.SetUp(list[i].ID, true);
					}
				}
			}
			//カスタマイズされたアイテムドロップ
			else if(unit.GetCustomItem() != 0){
				position = controller.transform.position;
				ItemController itemPrefab = (ItemController)Resources.Load("Effects/Item", typeof(ItemController));
				ItemController itemPlay = SceneManager.Instantiate(itemPrefab, null, position, Quaternion.identity);
				itemPlay.SetUp(unit.GetCustomItem(), false);
				
			}
			
			// コントローラー破棄
			Object.Destroy(controller.gameObject);
		}

	}
}
