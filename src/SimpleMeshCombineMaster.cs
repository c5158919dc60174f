/*
 * Declares a component whose only state is one public lightmap-UV flag.
 */
using UnityEngine;
public class SimpleMeshCombineMaster : MonoBehaviour
{
    public bool generateLightmapUV;
}
