using UnityEngine;

namespace PrimitivePlus
{
    /// <summary>
    /// Runs in edit mode too, so Awake fills m_Renderer inside the editor.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(MeshRenderer))]
    public class PrimitivePlusMaterial : MonoBehaviour
    {
        MeshRenderer m_Renderer;
        Material m_Material;

        void Awake()
        {
            m_Renderer = GetComponent<MeshRenderer>();
        }

        void OnDestroy()
        {
            m_Material = null;
            m_Renderer = null;
        }

        /// <summary>
        /// Sets the base material to a new instance of itself, so it will be independent from the original one
        /// </summary>
        public void SetNewMaterial()
        {
            m_Material = new Material(m_Renderer.sharedMaterial);
            m_Renderer.sharedMaterial = m_Material;
            m_Material.name = "New Material";
        }

        /// <summary>
        /// Sets the base material to the selected material
        /// </summary>
        public void SetSharedMaterial(Material material)
        {
            // The given material is assigned as shared, so edits to it reach every renderer that
            // uses it.
            m_Material = material;
            m_Renderer.sharedMaterial = m_Material;
        }
    }
}
