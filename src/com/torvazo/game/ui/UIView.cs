/*
 * Hides the completion screen at start and shows it on request by toggling its GameObject active.
 */
using UnityEngine;

namespace com.torvazo.game.ui
{
    public class UIView : MonoBehaviour
    {
        [SerializeField]
        private GameObject completeFinishView;
        
        private void Start()
        {
            completeFinishView.SetActive(false);
        }
        
        public void ShowCompleteFinishView()
        {
            completeFinishView.SetActive(true);
        }
    }    
}
