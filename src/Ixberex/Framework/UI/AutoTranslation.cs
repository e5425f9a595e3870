/*
 * Sets the sibling Text's text from TDLanguageTable.Get for the serialized key, once at Start and
 * again whenever Translate is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class AutoTranslation : MonoBehaviour
    {
        protected Text m_Text;

        [SerializeField]
        protected string m_Key;

        [SerializeField]
        protected string[] m_Value = new string[0];

        protected virtual void Start()
        {
            Translate();
        }

        public virtual void Translate()
        {
            // The Text is looked up once and cached. Without one, the call goes to Log.w and
            // changes nothing.
            if (m_Text == null)
            {
                m_Text = GetComponent<Text>();
            }

            if (m_Text == null)
            {
                Log.w("AutoTranslation: no Text on " + gameObject.name);
                return;
            }

            m_Text.text = TDLanguageTable.Get(m_Key);
        }
    }
}
