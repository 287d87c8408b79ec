/*
 * Tags a merged mesh's object with the IDs of the mesh filters merged into it.
 */
using UnityEngine;

namespace com.ootii.MeshMerge
{
    public class MergedMesh : MonoBehaviour
    {
        /// <summary>
        /// Mesh filter ids merged into the mesh
        /// </summary>
        public int[] MeshFilterIDs;
    }
}
