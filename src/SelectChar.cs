/*
 * On pointer release, stores the parent object's name under "nowCharacter", so each character
 * button is identified by its parent's name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectChar : MonoBehaviour, IPointerUpHandler
{
    public void Char()
    {
        PPSerialization.Save("nowCharacter", transform.parent.gameObject.name);
    }

    public void OnPointerUp(PointerEventData eventdata)
    {
        Char();
    }
}
