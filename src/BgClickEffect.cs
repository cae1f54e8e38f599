/*
 * On each left click that is not over a UI element, casts a ray from the main camera and spawns
 * the bowen prefab at the hit point. Physics.Raycast only hits 3D colliders.
 */
using UnityEngine;
using UnityEngine.EventSystems;
 
public class BgClickEffect : MonoBehaviour
{
    Ray ray;
    RaycastHit hit;
    void Update()
    {
        if (Input.GetMouseButtonDown(0)  && !EventSystem.current.IsPointerOverGameObject())
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                Instantiate(Resources.Load("EffectPrefabs/bowen") as GameObject, hit.point, Quaternion.identity);
            }
        }
        
    }
}
