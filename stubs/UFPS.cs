// Stand-in for UFPS, the first-person kit: the HUD switch and the player's inventory.
using UnityEngine;

public class vp_SimpleHUD : MonoBehaviour { public bool ShowHUD = true; }

public class vp_PlayerInventory : MonoBehaviour { }
