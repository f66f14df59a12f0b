using UnityEngine;

// Tags of the battle objects and the heading-0 axis of a ship.
public static class TagsStorage
{
	public const string ENEMY_TAG = "enemy";
	public const string FRIENDLY_TAG = "friendly";
	public const string ROCKET_TAG = "rocket";
	public const string THORPEDE_TAG = "thorpede";
	public const string ZOND_ENEMY_TAG = "zond_enemy";
	public const string ZOND_FRIENDLY_TAG = "zond_friendly";
	public const string MIRAGE_ENEMY = "mirage_enemy";
	public static Vector2 oneVec = new Vector2(0, -1);
}
