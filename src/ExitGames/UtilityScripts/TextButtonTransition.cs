using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ExitGames.UtilityScripts
{
    /// <summary>
    /// A simple method for transitioning a <see cref="Text"/> that implements the <see cref="IEventSystemHandler"/> interface.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class TextButtonTransition : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private Text _text;

        /// <summary>
        /// Until the first pointer exit, the Text keeps whatever colour it was given in the scene.
        /// </summary>
        public Color NormalColor = Color.white;
        public Color HoverColor = Color.black;

        public void Awake()
        {
            // RequireComponent guarantees the Text exists, so this lookup cannot come back empty.
            this._text = this.GetComponent<Text>();
        }

        /// <summary>
        /// Called by the EventSystem when the pointer enters the object associated with this this IEventSystemHandler.
        /// </summary>
        /// <param name="eventData"/>
        public void OnPointerEnter(PointerEventData eventData)
        {
            this._text.color = this.HoverColor;
        }

        /// <summary>
        /// Called by the EventSystem when the pointer exits the object associated with this this IEventSystemHandler.
        /// </summary>
        /// <param name="eventData"/>
        public void OnPointerExit(PointerEventData eventData)
        {
            // Exit always sets NormalColor rather than restoring the Text's earlier colour.
            this._text.color = this.NormalColor;
        }
    }
}
