/*
 * On pointer release, parses the parent object's name as an integer world number and saves it as
 * "nowWorld"; a non-numeric name makes int.Parse throw.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectWorld : MonoBehaviour, IPointerUpHandler
{
    public void World()
    {
        PPSerialization.Save("nowWorld", int.Parse(transform.parent.gameObject.name));
    }

    public void OnPointerUp(PointerEventData eventdata)
    {
        World();
    }
}
