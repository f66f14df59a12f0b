using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The player's ship: the twin of EnemySpaceship, steered by the player's plan (or by the AI when ControlledByAI).
public class FriendlySpaceship : MonoBehaviour
{
	const string ISSUE = "Battle: prewarp, turns, ships, guns, missiles, end of battle";

	public Material mobileMaterial;
	public Material HDMaterial;

	public GameObject attackIcon;
	public GameObject damagePanel;
	public GameObject defectPanel;

	public Templates.PlaneTemplates planeTemplateId;

	public GameObject[] trails, orangeTrails;
	public GameObject[] fireObjects;
	public float[] firePlancs;
	public GameObject MissleLaunchPos;
	public GameObject[] explosionParticles;
	public float[] explosionDelays;
	public GameObject shield;
	public GameObject shipMesh;
	public GameObject tapArea;
	public GameObject colliderGameObject;
	public GameObject PICTOGRAM;
	public GameObject prewarpParticle;

	public bool ControlledByAI { get; set; }
	public ExpeditionStorage.ExpeditionShip ExpShipProfile { get; set; }
	public string ShipName { get; private set; }
	public Transform SelfTransform { get { return transform; } }

	public void AssignName(string name) { ShipName = name; }

	public Templates.PlaneTemplate getPlaneTemplate() { throw new System.NotImplementedException(ISSUE); }
	public bool isAlive() { throw new System.NotImplementedException(ISSUE); }
	public Defects.Defect getDefect() { throw new System.NotImplementedException(ISSUE); }
	public int getHP() { throw new System.NotImplementedException(ISSUE); }
	public ArrayList getGuns() { throw new System.NotImplementedException(ISSUE); }
	public void Destroyed() { throw new System.NotImplementedException(ISSUE); }
	public bool canUseAbil() { throw new System.NotImplementedException(ISSUE); }
	public void onAbilitySwitched(int slot) { throw new System.NotImplementedException(ISSUE); }
	public void onSelected() { throw new System.NotImplementedException(ISSUE); }
	public void onDeselected() { throw new System.NotImplementedException(ISSUE); }
	public AttackSide GetSide(AttackPrio prio) { throw new System.NotImplementedException(ISSUE); }
	public Vector3 GetAttackPos(AttackSide side, EnemySpaceship attacker) { throw new System.NotImplementedException(ISSUE); }
	public void Attacked(int damage, GameObject attacker, KillType attackType) { throw new System.NotImplementedException(ISSUE); }
	public void Attacked(int damage, GameObject attacker, KillType attackType, Defects.Defect defect) { throw new System.NotImplementedException(ISSUE); }
	public void onGasAreaEnter(GameObject gas) { throw new System.NotImplementedException(ISSUE); }
	public void onGasAreaLeave() { throw new System.NotImplementedException(ISSUE); }
	public void incrementKill(Templates.PlaneTemplates victim, KillType type) { throw new System.NotImplementedException(ISSUE); }
}
