// Stand-in for the camera path asset's component (CPC_CameraPath): the scripts only hold a field of
// this type, so it has no members.
using UnityEngine;

public class CPC_CameraPath : MonoBehaviour { }
