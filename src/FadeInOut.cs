/*
 * Fades the alpha of the "_Illum" colour on the renderers of this object and its parents from 1 to
 * 0 over lifeCycle seconds, then destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class FadeInOut : MonoBehaviour {    
    private float startTime;	

    public float lifeCycle = 2f;

    void Start () {
    }
    private List<Material> list_Mat = new List<Material>();
    void Awake(){    
        startTime = Time.time;	
        // GetComponentsInParent includes this object. Reading .material gives each renderer its
        // own material instance, so the fade does not change shared materials.
        List<MeshRenderer> renderers = new List<MeshRenderer>( GetComponentsInParent<MeshRenderer>());
        
        if(renderers == null || renderers.Count <= 0){
            // With no renderer the script disables itself, so the object neither fades nor
            // destroys itself.
            enabled=false;
            return;
        }
        foreach (var item in renderers)
        {
            list_Mat.Add(item.material);
        }
        
    }

    void OnDestroy(){
        // Frees the per-renderer copies, which are not destroyed with the object.
        foreach (var mat in list_Mat)
        {
            Destroy(mat);
        }
    }

    void Update () {
        float age = Time.time - startTime;
        if(age > lifeCycle){
            Destroy(gameObject);
            return;
        }
        // Alpha is the share of lifeCycle remaining, so it falls from 1 to 0 over the whole life.
        float alpha = (lifeCycle - age) / lifeCycle;        
        if(list_Mat != null &&list_Mat.Count > 0)
        {
            for (int i = 0; i < list_Mat.Count; i++)
            {
                Material material = list_Mat[i];
                var color = material.GetColor("_Illum");
                // With lifeCycle 2 and age 0.5, alpha is 0.75.
                color.a = alpha;
                material.SetColor("_Illum", color);
            }
            
        }        
  
    }
}
