/*
 * Each frame, casts a ray along the active camera's forward direction. On a hit closer than two
 * units, it looks for an enabled Selectable on the hit object, its children or up to three
 * parents. A match becomes Target and sets the tight selector label, icon and danger color. While
 * InteractInputNewState is true, Activate is called on the target once, and again only after the
 * flag has gone false. Any other outcome clears Target, empties the label and restores the default
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrireLor
{
    public class Selector : MonoBehaviour
    {
        public Selectable Target = null;
        public InventoryManager Inventory;
        public Text TightSelectorText;
        public Image TightSelectorIcon;
        public Text LooseSelectorText;
        public Image LooseSelectorIcon;
        public GameObject LooseSelector;
        public CameraManager CameraManager;
        public Sprite DefaultIcon;

        /// <summary>
        /// Set from outside to the current interact input state; Update only reads it.
        /// </summary>
        public bool InteractInputNewState = false;
        /// <summary>
        /// Latches after an activation so holding the input does not activate again every frame.
        /// </summary>
        private bool interacting = false;
        private Color dangerColor = Color.red;
        private Color defaultColor = Color.white;

        /// <summary>
        /// Only hits closer than this, in world units, can select.
        /// </summary>
        private float tightSelectorMaxDistance = 2f;
        
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            if (InteractInputNewState == false) interacting = false;
            GameObject ActiveCamera = CameraManager.ActiveCamera;
            RaycastHit hit;

            if (Physics.Raycast(ActiveCamera.transform.position, ActiveCamera.transform.forward, out hit))
            {
                if (Vector3.Distance(ActiveCamera.transform.position, hit.point) < tightSelectorMaxDistance)
                {
                    Selectable selectable = hit.transform.gameObject.GetComponent<Selectable>();
                    // Lookup order is the hit object, its children, then parent, grandparent and
                    // great-grandparent, stopping at the first Selectable found. Each parent step
                    // checks for null first.
                    if (selectable == null) selectable = hit.transform.gameObject.GetComponentInChildren<Selectable>();
                    if (selectable == null && hit.transform.parent != null) selectable = hit.transform.parent.gameObject.GetComponent<Selectable>();
                    if (selectable == null && hit.transform.parent != null && hit.transform.parent.parent != null) selectable = hit.transform.parent.parent.gameObject.GetComponent<Selectable>();
                    if (selectable == null && hit.transform.parent != null && hit.transform.parent.parent != null && hit.transform.parent.parent.parent != null) selectable = hit.transform.parent.parent.parent.gameObject.GetComponent<Selectable>();
                    // A disabled Selectable is treated the same as none.
                    if (selectable != null && selectable.enabled)
                    {
                        Target = selectable;
                        TightSelectorText.text = selectable.Interaction + " " + selectable.Name;
                        TightSelectorIcon.sprite = selectable.Icon;
                        // Danger shows the label in red, otherwise in white.
                        if (selectable.Danger) TightSelectorText.color = dangerColor;
                        else TightSelectorText.color = defaultColor;
                        if (InteractInputNewState)
                        {
                            if (interacting == false)
                            {
                                interacting = true;
                                selectable.Activate(Inventory);
                            }
                        }
                    }
                    else
                    {
                        // Each miss path clears Target and the label and restores DefaultIcon; the
                        // label color keeps its last value.
                        Target = null;
                        TightSelectorText.text = "";
                        TightSelectorIcon.sprite = DefaultIcon;
                    }
                }
                else
                {
                    Target = null;
                    TightSelectorText.text = "";
                    TightSelectorIcon.sprite = DefaultIcon;
                }
            }
            else
            {
                Target = null;
                TightSelectorText.text = "";
                TightSelectorIcon.sprite = DefaultIcon;
            }
        }
    }
}
