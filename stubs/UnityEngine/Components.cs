// Stand-in for Unity's engine: the physics, rendering and effect components that the scripts read and set.
// No physics or rendering runs; these only keep what is set, and the host reports contacts itself.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    /// <summary>A contact with a collider, which the host hands to OnCollisionEnter.</summary>
    public class Collision
    {
        public Collision(Collider collider, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.contacts = contacts;
        }

        public Collider collider { get; }
        public ContactPoint[] contacts { get; }
        public Transform transform => collider.transform;
        public GameObject gameObject => collider.gameObject;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        /// <summary>
        /// This stub fixes the count at one, whereas Unity reports as many submeshes as the mesh
        /// holds.
        /// </summary>
        public int subMeshCount => 1;

        public int[] GetTriangles(int submesh) => submesh == 0 ? triangles : throw new ArgumentOutOfRangeException(nameof(submesh));

        // Bounds, normals and tangents serve rendering alone, which the stand-in has not.
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void RecalculateTangents() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        /// <summary>
        /// In this stub both properties return the same mesh, whereas in Unity reading mesh gives
        /// the object its own copy of a shared mesh.
        /// </summary>
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }

        public Vector2 mainTextureOffset { get; set; } = new Vector2(0, 0);
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
        /// <summary>
        /// The property name is ignored, so both methods give the main texture's values, whereas
        /// Unity looks up the named property.
        /// </summary>
        public Vector2 GetTextureOffset(string name) => mainTextureOffset;
        public Vector2 GetTextureScale(string name) => mainTextureScale;
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] sharedMaterials => new[] { material };
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; }
    }

    public class Animator : Component
    {
        public string trigger { get; private set; }
        public void SetTrigger(string name) => trigger = name;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextAsset : Object
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenuAttribute : Attribute
    {
        public ContextMenuAttribute(string itemName)
        {
            menuItem = itemName;
        }

        public string menuItem { get; }
    }
}
