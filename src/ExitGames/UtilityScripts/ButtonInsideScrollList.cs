/*
 * Lets a button sit inside a ScrollRect without a press dragging the list: pressing stops and
 * disables the nearest parent ScrollRect, and releasing enables it again. When no such ScrollRect
 * is found, both handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems; //you need this, too!

namespace ExitGames.UtilityScripts
{
    public class ButtonInsideScrollList : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private UnityEngine.UI.ScrollRect scrollRect;

		void Start() {
			this.scrollRect = GetComponentInParent<UnityEngine.UI.ScrollRect>();
		}

        void IPointerDownHandler.OnPointerDown( PointerEventData eventData )
        {
            if( this.scrollRect != null ) {
                // Clears any inertia so the list does not keep gliding while it is disabled.
                this.scrollRect.StopMovement();
			    this.scrollRect.enabled = false;
            }
        }

        void IPointerUpHandler.OnPointerUp( PointerEventData eventData )
        {
            if( this.scrollRect != null && !this.scrollRect.enabled ) {
                this.scrollRect.enabled = true;
            }
        }
    }
}
