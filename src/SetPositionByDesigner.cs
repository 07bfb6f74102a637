using UnityEngine;

/// <summary>
/// It has no members, so attaching it changes nothing at runtime.
/// </summary>
public class SetPositionByDesigner : MonoBehaviour
{

}
