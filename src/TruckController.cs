/*
 * Holds a list of named truck objects set in the Inspector. Start, ShopState and GameState have
 * empty bodies.
 */
using UnityEngine;

public class TruckController : MonoBehaviour {

	[System.Serializable]
	public class Trucks
	{
		public string name;
		public GameObject vehicle;
	} 
	public Trucks[] trucks;

	// Use this for initialization
	void Start () {
		
	}
	private void ShopState()
	{
		
	}
	private void GameState()
	{
		
	}
}
