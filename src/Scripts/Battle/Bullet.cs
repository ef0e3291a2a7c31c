using UnityEngine;

// 弾のパラメータ
[System.Serializable]
public class Bullet
{
	// 攻撃力
	public float Attack = 0;

	// 消えるまで時間
	public float LifeSeconds = 0;

	// 速度
	public float Speed = 0;
}
