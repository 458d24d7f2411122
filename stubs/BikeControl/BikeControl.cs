// Stand-in for the motorbike physics controller BikeControl (not the package): a plain component MyGameManager switches on and off; the bike is not driven.
using UnityEngine;

public class BikeControl : MonoBehaviour
{
}
