/*
 * Holds an Inspector reference to a silkworm image object.
 */
using UnityEngine;

public class SilkWormClaim : MonoBehaviour
{
   public GameObject SilkwormImage;
}
