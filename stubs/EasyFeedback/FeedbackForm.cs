// Stand-in for the Easy Feedback Form asset (EasyFeedback): the form in the scene and whether it is open.
using UnityEngine;

namespace EasyFeedback
{
    public class FeedbackForm : MonoBehaviour
    {
        private static FeedbackForm instance;
        [SerializeField] private bool isOpen;

        public static FeedbackForm Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<FeedbackForm>();
                }
                return instance;
            }
        }

        public bool IsOpen
        {
            get { return isOpen; }
        }
    }
}
