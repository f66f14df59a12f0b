using System;
using UnityEngine;
using Xunit;

[Collection("game")]
public class TemplatesTests
{
	public TemplatesTests() { TestHost.Fresh(); }

	[Fact]
	public void MoveFuncRunsFromTheFirstToTheLastPointWithTheShipsBowAlongTheWay()
	{
		Vector2 p1 = new Vector2(0, 0), p2 = new Vector2(4, 0), p3 = new Vector2(8, 4), p4 = new Vector2(8, 8);
		float x, y, a;
		Abilities.MoveFunc(0, p1, p2, p3, p4, out x, out y, out a);
		Assert.Equal(p1, new Vector2(x, y));
		Abilities.MoveFunc(1, p1, p2, p3, p4, out x, out y, out a);
		Assert.Equal(p4, new Vector2(x, y));
		// ships turn as EnemySpaceship sets them: eulerAngles (0, 180, angle); the bow is TagsStorage.oneVec
		Vector2 bow = Quaternion.Euler(0, 180f, a) * (Vector3)TagsStorage.oneVec;
		Assert.True(Vector2.Distance(bow, new Vector2(0, 1)) < 1e-3f);
		Abilities.MoveFunc(0.5f, p1, p1, p1, p1, out x, out y, out a);
		Assert.Equal(10000f, a);
	}

	[Fact]
	public void EveryShipClassHasAPrefabOfItsSideAndItsOwnGuns()
	{
		foreach (Templates.PlaneTemplates id in Enum.GetValues(typeof(Templates.PlaneTemplates)))
		{
			GameObject prefab = Templates.getInstance().GetShipPrefab((int)id);
			bool ally = id.ToString().StartsWith("Ally");
			Assert.Equal(ally, prefab.GetComponent<FriendlySpaceship>() != null);
			Assert.Equal(!ally, prefab.GetComponent<EnemySpaceship>() != null);
		}
		Templates.PlaneTemplate a = Templates.getInstance().getPlaneTemplate(Templates.PlaneTemplates.AllyCorvette);
		Templates.PlaneTemplate b = Templates.getInstance().getPlaneTemplate(Templates.PlaneTemplates.AllyCorvette);
		((Templates.GunOnShuttle)a.guns[0]).ready = false;
		((Templates.GunOnShuttle)a.guns[0]).shotTime = 7;
		Assert.NotSame(a.guns[0], b.guns[0]);
		Assert.Equal(0f, ((Templates.GunOnShuttle)b.guns[0]).shotTime);
	}
}
