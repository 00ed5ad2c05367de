/*
 * Shares text built from an ISwitchText along with the image at filePath.
 */
using UnityEngine;

public class SendMessageSNS : MonoBehaviour
{
    public void SendMessageSocialNetwork(ISwitchText iSwitchText, string filePath)
    {
        SocialConnector.Share(TextCreater.TextCreate(iSwitchText), string.Empty, filePath);
    }
}
