/*
 * Checks the ring mesh that the mesh command builds for 10 and 27: its vertex and triangle counts,
 * that the filter and collider share it, that its cap triangles face up or down, and that the
 * export command writes an OBJ file matching it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MeshTests : SceneTest
{
    Mesh RestMesh()
    {
        Assert.Equal("122 vertices, 112 triangles", host.Run("mesh 10 27"));
        return host.MeshObject.GetComponent<MeshFilter>().mesh;
    }

    [Fact]
    public void RestMeshBuildsTheRingOnTheFilterAndTheCollider()
    {
        var mesh = RestMesh();
        // With width 27: 4 × 27 + 14 = 122 vertices, and 12 × 28 = 336 indices, which make 112
        // triangles.
        Assert.Equal(4 * 27 + 14, mesh.vertices.Length);
        Assert.Equal(12 * (27 + 1), mesh.triangles.Length);
        Assert.Same(mesh, host.MeshObject.GetComponent<MeshCollider>().sharedMesh);
    }

    [Fact]
    public void EveryTriangleHasThreeVerticesAndTheCapsFaceOutward()
    {
        const int width = 27;
        var mesh = RestMesh();
        var tris = mesh.triangles;
        for (int i = 0; i < tris.Length; i += 3)
            Assert.Equal(3, tris.Skip(i).Take(3).Distinct().Count());
        // Bottom-cap triangles stand from 6w to 9w, top-cap ones from 9w to 12w.
        for (int i = 6 * width; i < 12 * width; i += 3)
        {
            Vector3 a = mesh.vertices[tris[i]], b = mesh.vertices[tris[i + 1]], c = mesh.vertices[tris[i + 2]];
            // This is the y part of (b − a) × (c − a), whose sign tells whether the triangle faces
            // up or down.
            var normalY = (b.z - a.z) * (c.x - a.x) - (b.x - a.x) * (c.z - a.z);
            Assert.True(i < 9 * width ? normalY < 0 : normalY > 0, $"triangle at {i}");
        }
    }

    [Fact]
    public void MeshToFileWritesAnObjOfTheRing()
    {
        RestMesh();
        Assert.Equal("wrote Platform_Ring.obj", host.Run("export"));
        // The export goes to the working directory, so the file is deleted as soon as it has been
        // read.
        var lines = File.ReadAllLines("Platform_Ring.obj");
        File.Delete("Platform_Ring.obj");
        Assert.Equal(122, lines.Count(l => l.StartsWith("v ")));
        Assert.Equal(122, lines.Count(l => l.StartsWith("vt ")));
        // OBJ face entries are 1-based "vertex/uv" pairs, and only the vertex index before the
        // slash is kept.
        var faces = lines.Where(l => l.StartsWith("f ")).Select(l => l.Split(' ').Skip(1).Select(v => int.Parse(v.Split('/')[0])).ToArray()).ToArray();
        Assert.Equal(112, faces.Length);
        Assert.All(faces, f => Assert.True(f.Distinct().Count() == 3 && f.All(v => v >= 1 && v <= 122)));
    }
}
