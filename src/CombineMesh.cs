using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 合并网格
/// </summary>
public class  CombineMesh : MonoBehaviour {
    public bool isCombine = true;
    /// <summary>
    /// 首次调用合并方法
    /// </summary>
    void Start() {

        if(!isCombine) {
            return;
        }
        //查找当前对象的所有子物体的mesh
        MeshFilter[] meshFilters = this.gameObject.GetComponentsInChildren<MeshFilter>();
        Dictionary<string, Material> dic = new Dictionary<string, Material>();


        Dictionary<string, List<CombineInstance>> infos = new Dictionary<string, List<CombineInstance>>();
        for (int i = 0; i < meshFilters.Length; i++) {
            // This object's own mesh stays in place: destroying it would take the combined result too.
            if (meshFilters[i].gameObject == this.gameObject) {
                continue;
            }

            //构造CombineInstance
            CombineInstance info = new CombineInstance();
            // The shared mesh is read, so no per-object copy is left behind by the Destroy below.
            info.mesh = meshFilters[i].sharedMesh;
            // Vertices are baked in world space.
            info.transform = meshFilters[i].transform.localToWorldMatrix;
            //获取当前网格的材质
            MeshRenderer render = meshFilters[i].GetComponent<MeshRenderer>();

            Material mat = render != null ? render.sharedMaterial : null;
            // Objects without a renderer or a material are skipped and left in place.
            if (mat == null) {
                Debug.Log("loss mat " + meshFilters[i].gameObject.name);
                continue;
            }
            // Grouping is by material name, so different materials sharing a name end up drawn
            // with the first one found.
            if (!dic.ContainsKey(mat.name)) {
                dic.Add(mat.name, mat);
            }

            //判断当前材质之前传入的集合是否存在
            if (infos.ContainsKey(mat.name)) {
                infos[mat.name].Add(info);
            } else {
                List<CombineInstance> list = new List<CombineInstance>();
                list.Add(info);
                infos[mat.name] = list;
            }

            // Destroys the whole source object, including any other components and children it
            // carries.
            Destroy(meshFilters[i].gameObject);
        }

        //创建合并对象
        GameObject go = new GameObject("Combine");
        // Setting parent keeps the new object's world pose at the origin, so the world-space
        // vertices line up while this object stays unmoved.
        go.transform.parent = this.transform;

        foreach (KeyValuePair<string, Material> pair in dic) {
            //创建go对象生成合并后网格
            GameObject combine = new GameObject(pair.Key);
            combine.transform.parent = go.transform;
            //添加数据
            MeshFilter filter = combine.AddComponent<MeshFilter>();
            filter.mesh = new Mesh();
            //创建组合后的渲染网格
            //mesh.CombineMeshes 将合并 CombineInstance数组中的网格
            //第二个参数表示是否合并网格。合并为一个单独的网格
            //第三个参数，组合后的网格是否被 CombineInstance.transform 参数重新定义
            filter.mesh.CombineMeshes(infos[pair.Key].ToArray(), true, true);
            //添加渲染器 使其可以显示
            MeshRenderer ren = combine.AddComponent<MeshRenderer>();
            //设置材质
            ren.sharedMaterial = pair.Value;
            ren.castShadows =false;
            ren.receiveShadows = false;
            ren.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
            ren.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            ren.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        }
    }
}
