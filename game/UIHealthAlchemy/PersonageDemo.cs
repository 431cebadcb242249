/*
 * Drives a demo with two paginators and two panels. Each paginator cycles which child index is
 * shown under every parent in its group. Start wires each paginator's prev and next buttons, found
 * by child name, to a step of -1 or +1, and shows the first glass child. Each frame, each panel
 * has a small random chance of getting new random health, mana and experience.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIHealthAlchemy
{
    public class PersonageDemo : MonoBehaviour
    {
        [SerializeField]
        private RectTransform glassPaginator;
        [SerializeField]
        private RectTransform ringPaginator;

        [SerializeField]
        private RectTransform[] glassParents;
        [SerializeField]
        private RectTransform[] ringsParents;

        [SerializeField]
        private PersonagePanelLogic personagePanel1;

        [SerializeField]
        private PersonagePanelLogic personagePanel2;

        private Text _glassIndexTxt;
        private Text _ringIndexTxt;
        private int _glassIndex;
        private int _ringIndex;

        /// <summary>
        /// Hides the current child in every parent, moves the index with wraparound using the first
        /// parent's child count, updates the 1-based label and shows the new child. For example,
        /// with 4 children, index 0 and a delta of -1, the index becomes (0-1+4)%4 = 3 and the
        /// label shows 4.
        /// </summary>
        private void GlassStep(int delta)
        {
            for (int j = 0; j < glassParents.Length; j++)
            {
                // Every parent needs at least as many children as the first parent, or GetChild
                // throws.
                glassParents[j].GetChild(_glassIndex).gameObject.SetActive(false);
            }
            _glassIndex = (_glassIndex + delta + glassParents[0].childCount)%glassParents[0].childCount;
            _glassIndexTxt.text = (_glassIndex + 1).ToString();
            for (int i = 0; i < glassParents.Length; i++)
            {
                glassParents[i].GetChild(_glassIndex).gameObject.SetActive(true);
            }
        }

        private void RingStep(int delta)
        {
            for (int j = 0; j < ringsParents.Length; j++)
            {
                ringsParents[j].GetChild(_ringIndex).gameObject.SetActive(false);
            }
            // Adding childCount keeps the sum non-negative when the delta is -1, since % in C# can
            // return a negative result.
            _ringIndex = (_ringIndex + delta + ringsParents[0].childCount) % ringsParents[0].childCount;
            _ringIndexTxt.text = (_ringIndex + 1).ToString();
            for (int i = 0; i < ringsParents.Length; i++)
            {
                ringsParents[i].GetChild(_ringIndex).gameObject.SetActive(true);
            }
        }

        void Start()
        {
            _glassIndexTxt = glassPaginator.Find("index").GetComponent<Text>();
            glassPaginator.Find("prev").GetComponent<Button>().onClick.AddListener(() => { GlassStep(-1); });
            glassPaginator.Find("next").GetComponent<Button>().onClick.AddListener(() => { GlassStep(1); });
            _ringIndexTxt = ringPaginator.Find("index").GetComponent<Text>();
            ringPaginator.Find("prev").GetComponent<Button>().onClick.AddListener(() => { RingStep(-1); });
            ringPaginator.Find("next").GetComponent<Button>().onClick.AddListener(() => { RingStep(1); });
            GlassStep(0);
        }

        // Update is called once per frame
        void Update()
        {
            if (Random.value > 0.992f){
                personagePanel1.Health = Random.value;
                personagePanel1.Mana = Random.value;
                personagePanel1.Experience = Random.value;
            }
            if (Random.value > 0.992f)
            {
                personagePanel2.Health = Random.value;
                personagePanel2.Mana = Random.value;
                personagePanel2.Experience = Random.value;
            }
        }

        
    }
}
