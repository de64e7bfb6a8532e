/*
 * Every frame, copies the Image's enabled flag onto the child TextMeshPro text, so the text shows
 * and hides with the image.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class EnableInChild : MonoBehaviour
{
    #region InspectorField
    [SerializeField]
    Image self;
    [SerializeField]
    TextMeshProUGUI child;
    #endregion

    #region Unity
    void Update()
    {
        if(child != null)
        {
            child.enabled = self.enabled;
        }
    }
    #endregion
}
