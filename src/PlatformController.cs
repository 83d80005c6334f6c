/*
 * Editor tools for a platform mesh, run from the component's context menu. ResetObjMesh builds a
 * cylinder sector of radius 0.5 and height 2 from myAngleStep and widthCount, with side, top cap,
 * bottom cap and two flat end walls. It assigns the result to both the MeshFilter and the
 * MeshCollider. MeshToObjFile writes the current mesh to an OBJ text file through MeshToString and
 * MeshToFile, mirroring X on export.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.IO;
public class PlatformController : MonoBehaviour
{
    public int myAngleStep;
    public int widthCount;

    //根据需求更改mesh的属性
    [ContextMenu("RestMesh")]
    private void ResetObjMesh()
    {
        // Vertex layout: 0..w is the bottom side ring, w+1..2w+1 the top side ring, 2w+2..3w+2 the
        // bottom cap ring and 3w+3..4w+3 the top cap ring, followed by 10 extras for the cap
        // centres and end walls. The rings are duplicated so each face gets its own UVs and hard
        // normals. For example, step 10 with widthCount 27 spans 270° and uses 122 vertices.
        Vector3[] myVec3s = new Vector3[widthCount * 4 + 14];
        Vector2[] myVec2s = new Vector2[myVec3s.Length];
        for (int i = 0; i < widthCount + 1; i++)
        {
            // Vertex i sits at i*myAngleStep degrees, so the sector covers widthCount*myAngleStep
            // degrees.
            var radAngle = i * myAngleStep * Mathf.Deg2Rad;
            var x = 0.5f * Mathf.Cos(radAngle);
            var z = 0.5f * Mathf.Sin(radAngle);
            myVec3s[i] = myVec3s[2 * widthCount + 2 + i] = new Vector3(x, -1, z);
            myVec3s[i + widthCount + 1] = myVec3s[3 * widthCount + 3 + i] = new Vector3(x, 1, z);

            // Side UVs run u from 0 to 1 along the arc, with v at 0 on the bottom and 1 on the
            // top.
            myVec2s[i] = new Vector2(1.0f / widthCount * i, 0);
            myVec2s[i + widthCount + 1] = new Vector2(1.0f / widthCount * i , 1);
            // Cap UVs follow a diamond with corners (1,0.5), (0.5,0), (0,0.5) and (0.5,1), one
            // edge per 90° quadrant, interpolated linearly; the top ring uses 1 minus the bottom
            // ring's v. Quadrant bounds use integer division, so they fall on 90° multiples only
            // when myAngleStep divides 90.
            if (i <= 90 / myAngleStep)
            {
                // Example with step 10 and i=3 (30°): u = 1 - 0.5*10/90*3 ≈ 0.833, bottom v ≈
                // 0.333 and top v ≈ 0.667.
                myVec2s[2 * widthCount + 2 + i] = new Vector2(1 - 0.5f * myAngleStep / 90 * i, 0.5f - 0.5f * myAngleStep / 90 * i);
                myVec2s[3 * widthCount + 3 + i] = new Vector2(1 - 0.5f * myAngleStep / 90 * i, 0.5f + 0.5f * myAngleStep / 90 * i);
            }
            else if (i > 90 / myAngleStep && i <= 180 / myAngleStep)
            {
                myVec2s[2 * widthCount + 2 + i] = new Vector2(0.5f - 0.5f * myAngleStep / 90 * (i - 90 / myAngleStep), 0.5f * myAngleStep / 90 * (i - 90 / myAngleStep));
                myVec2s[3 * widthCount + 3 + i] = new Vector2(0.5f - 0.5f * myAngleStep / 90 * (i - 90 / myAngleStep), 1 - 0.5f * myAngleStep / 90 * (i - 90 / myAngleStep));
            }
            else if (i > 180 / myAngleStep && i <= 270 / myAngleStep)
            {
                myVec2s[2 * widthCount + 2 + i] = new Vector2(0.5f * myAngleStep / 90 * (i - 180 / myAngleStep), 0.5f + 0.5f * myAngleStep / 90 * (i - 180 / myAngleStep));
                myVec2s[3 * widthCount + 3 + i] = new Vector2(0.5f * myAngleStep / 90 * (i - 180 / myAngleStep), 0.5f - 0.5f * myAngleStep / 90 * (i - 180 / myAngleStep));
            }
            else if (i > 270 / myAngleStep && i < 360 / myAngleStep)
            {
                myVec2s[2 * widthCount + 2 + i] = new Vector2(0.5f + 0.5f * myAngleStep / 90 * (i - 270 / myAngleStep), 1 - 0.5f * myAngleStep / 90 * (i - 270 / myAngleStep));
                myVec2s[3 * widthCount + 3 + i] = new Vector2(0.5f + 0.5f * myAngleStep / 90 * (i - 270 / myAngleStep), 0.5f * myAngleStep / 90 * (i - 270 / myAngleStep));
            }

        }

        myVec3s[myVec3s.Length - 10] = new Vector3(0, -1, 0);
        myVec2s[myVec3s.Length - 10] = new Vector2(0.5f, 0.5f);
        myVec3s[myVec3s.Length - 9] = new Vector3(0, 1, 0);
        myVec2s[myVec3s.Length - 9] = new Vector2(0.5f, 0.5f);
        
        // The end wall at angle 0 gets its own copies of the axis and edge vertices, so it has a
        // flat normal and u runs from 0 at the axis to 1 at the edge.
        myVec3s[myVec3s.Length - 8] = new Vector3(0, -1, 0);
        myVec2s[myVec3s.Length - 8] = new Vector2(0, 0);
        myVec3s[myVec3s.Length - 7] = new Vector3(0, 1, 0);
        myVec2s[myVec3s.Length - 7] = new Vector2(0, 1);

        myVec3s[myVec3s.Length - 6] = myVec3s[0];
        myVec2s[myVec3s.Length - 6] = new Vector2(1, 0);
        myVec3s[myVec3s.Length - 5] = myVec3s[widthCount + 1];
        myVec2s[myVec3s.Length - 5] = new Vector2(1, 1);

        myVec3s[myVec3s.Length - 4] = new Vector3(0, -1, 0);
        myVec2s[myVec3s.Length - 4] = new Vector2(1, 0);
        myVec3s[myVec3s.Length - 3] = new Vector3(0, 1, 0);
        myVec2s[myVec3s.Length - 3] = new Vector2(1, 1);

        myVec3s[myVec3s.Length - 2] = myVec3s[widthCount];
        myVec2s[myVec3s.Length - 2] = new Vector2(0, 0);
        myVec3s[myVec3s.Length - 1] = myVec3s[2 * widthCount + 1];
        myVec2s[myVec3s.Length - 1] = new Vector2(0, 1);
  
        // 12(w+1) indices: 6w for the side quads, 3w for each cap fan and 12 for the two walls;
        // w=27 gives 336.
        int[] myTris = new int[12 * (widthCount + 1)];
        for (int i = 0; i <= 6 * (widthCount - 1); i += 6)
        {
            // Quad k (= i/6) is split into triangles (top k, top k+1, bottom k) and (top k+1,
            // bottom k+1, bottom k).
            myTris[i] = i / 6 + widthCount + 1;
            myTris[i + 1] = i / 6 + widthCount + 2;
            myTris[i + 2] = i / 6;
            myTris[i + 3] = i / 6 + widthCount + 2;
            myTris[i + 4] = i / 6 + 1;
            myTris[i + 5] = i / 6;
        }
        //顶面底面
        for (int i = 0; i <= 3 * (widthCount - 1); i += 3)
        {
            // Bottom fan triangle k is (centre, cap vertex k, cap vertex k+1); the top fan lists
            // its edge vertices in the opposite order so the two caps face opposite ways.
            myTris[i + 6 * widthCount] = myVec3s.Length-10;
            myTris[i + 6 * widthCount +1] = i / 3 + 2 * widthCount + 2;
            myTris[i + 6 * widthCount +2] = i / 3 + 1 + 2 * widthCount +2;
            
            myTris[i + 9 * widthCount ] = myVec3s.Length -9;
            myTris[i + 9 * widthCount +1] = i / 3 + widthCount +2 + 2 * widthCount +2;
            myTris[i + 9 * widthCount +2] = i / 3 + widthCount + 2 * widthCount +3;
        }
        //侧面两个面
        myTris[myTris.Length - 12] = myVec3s.Length - 8;
        myTris[myTris.Length - 11] = myVec3s.Length - 7;
        myTris[myTris.Length - 10] = myVec3s.Length - 5;
        myTris[myTris.Length - 9] = myVec3s.Length - 6;
        myTris[myTris.Length - 8] = myVec3s.Length - 8;
        myTris[myTris.Length - 7] = myVec3s.Length - 5;

        // The wall at the last angle uses (bottom edge, top edge, top axis) and (bottom axis,
        // bottom edge, top axis).
        myTris[myTris.Length - 6] = myVec3s.Length - 2;
        myTris[myTris.Length - 5] = myVec3s.Length - 1;
        myTris[myTris.Length - 4] = myVec3s.Length - 3;
        myTris[myTris.Length - 3] = myVec3s.Length - 4;
        myTris[myTris.Length - 2] = myVec3s.Length - 2;
        myTris[myTris.Length - 1] = myVec3s.Length - 3;


        Mesh myMesh = new Mesh();//实例化一个mesh
        myMesh.name = "Platform";//改名为Platform
        myMesh.vertices = myVec3s;//给mesh的所有顶点赋值
        myMesh.triangles = myTris;//指定那几个点是一个三角形
        myMesh.uv = myVec2s;
        myMesh.RecalculateBounds();//重新计算边界
        myMesh.RecalculateNormals();//重新计算法线
        myMesh.RecalculateTangents();//计算切线，让我们观察光线变化，产生光亮效果


        MeshFilter myMeshFilter = GetComponent<MeshFilter>();//获得网格过滤器组件
        myMeshFilter.mesh = myMesh;//将我们创建的网格赋给它
        MeshCollider _co = GetComponent<MeshCollider>();
        // The collider gets the same generated mesh, so collisions match the visible shape.
        _co.sharedMesh = myMesh;
    }
    private string MeshToString(MeshFilter mf, Vector3 scale)
    {
        Mesh m = mf.sharedMesh;
        Material[] mats = mf.GetComponent<Renderer>().sharedMaterials;
        Vector2 textureOffset = mf.GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex");
        Vector2 textureScale = mf.GetComponent<Renderer>().sharedMaterial.GetTextureScale("_MainTex");

        StringBuilder sb = new StringBuilder().Append("mtllib design.mtl").Append("\n").Append("g ").Append(mf.name).Append("\n");
        foreach (Vector3 vertice in m.vertices)
        {
            // Positions are multiplied by scale per axis, which bakes the object's local scale
            // (with X negated by the caller) into the file.
            sb.Append(string.Format("v {0} {1} {2}\n", vertice.x * scale.x, vertice.y * scale.y, vertice.z * scale.z));
        }
        sb.Append("\n");

        Dictionary<int, int> dict = new Dictionary<int, int>();
        // Vertices used by sub-mesh 1 are collected so their UVs are written unchanged; all other
        // vertices get the main texture's tiling and offset applied.
        if (m.subMeshCount > 1)
        {
            int[] ints = m.GetTriangles(1);
            for (int i = 0; i < ints.Length; i += 3)
            {
                if (!dict.ContainsKey(ints[i]))
                    dict.Add(ints[i], 1);
                if (!dict.ContainsKey(ints[i + 1]))
                    dict.Add(ints[i + 1], 1);
                if (!dict.ContainsKey(ints[i + 2]))
                    dict.Add(ints[i + 2], 1);
            }
        }
        for (int j = 0; j != m.uv.Length; j++)
        {
            // For example, uv (0.5,0.5) with scale (2,2) and offset (0.1,0) is written as 1.1 1.
            Vector2 vv = Vector2.Scale(m.uv[j], textureScale) + textureOffset;
            if (dict.ContainsKey(j))
                sb.Append(string.Format("vt {0} {1}\n", m.uv[j].x, m.uv[j].y));
            else
                sb.Append(string.Format("vt {0} {1}\n", vv.x, vv.y));
        }
        for (int j = 0; j < m.subMeshCount; j++)
        {
            sb.Append("\n");
            // Only sub-meshes 0 and 1 get a usemtl line; any later sub-mesh keeps the last
            // material named.
            if (j == 0)
                sb.Append("usemtl ").Append("Material_design").Append("\n");
            if (j == 1)
                sb.Append("usemtl ").Append("Material_logo").Append("\n");
            int[] tris = m.GetTriangles(j);
            for (int t = 0; t < tris.Length; t += 3)
            {
                // OBJ indices are 1-based, hence the +1, and reusing each index for v and vt
                // relies on one UV per vertex. The second and third indices are swapped because
                // the negated X scale mirrors the mesh, which reverses the triangle winding.
                sb.Append(string.Format("f {0}/{0} {1}/{1} {2}/{2}\n", tris[t] + 1, tris[t + 2] + 1, tris[t + 1] + 1));
            }
        }
        return sb.ToString();
    }
    //在编辑器里用来将mesh回存进本地
    [ContextMenu("MeshToFile")]
    private void MeshToObjFile()
    {
        Vector3 scale = GetComponent<Transform>().localScale;
        // Mirrors the mesh on X; MeshToString swaps each triangle's index order to compensate.
        scale = new Vector3((-1) * scale.x, scale.y, scale.z);
        MeshFilter mf = GetComponent<MeshFilter>();
        MeshToFile(mf, "Platform_", transform.name, scale);
    }
    private void MeshToFile(MeshFilter mf, string datPath, string name, Vector3 scale)
    {
        // The path is relative, so a transform named P1 writes Platform_P1.obj in the process's
        // working directory.
        using (StreamWriter sw = new StreamWriter(string.Format(datPath + "{0}.obj", name)))
        {
            sw.Write(MeshToString(mf, scale));
            sw.Close();
        }
        print("creat");
    }
}
