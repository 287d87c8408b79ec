/*
 * Gathers, for one material, the mesh filters using it, their meshes, and each mesh's transform
 * relative to the root, in three lists that start empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.MeshMerge
{
    public class MaterialMeshes
    {
        /// <summary>
        /// Material that the meshes were found to use
        /// </summary>
        public Material Material;

        /// <summary>
        /// Mesh filters containing this material
        /// </summary>
        public List<MeshFilter> MeshFilters = new List<MeshFilter>();

        /// <summary>
        /// Meshes used by the mesh filters
        /// </summary>
        public List<Mesh> Meshes = new List<Mesh>();

        /// <summary>
        /// Transform of each of the meshes relative to the root
        /// </summary>
        public List<Matrix4x4> Transform = new List<Matrix4x4>();
    }
}
