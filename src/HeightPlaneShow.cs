/*
 * An empty component that adds nothing to MonoBehaviour.
 */
using UnityEngine;

[System.Serializable]
public class HeightPlaneShow : MonoBehaviour
{
}
