// Stand-in for the shooter's player script, which is not part of src/: only the field GameManager sets.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
	public float shieldPoints;
}
