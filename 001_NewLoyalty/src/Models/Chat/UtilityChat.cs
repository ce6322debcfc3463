/*
 * Reports chat as active only when FabManager.Shared's last status equals FabState.FabChat.
 */
using System;
using NewLoyalty.Fab;

namespace NewLoyalty.Models.Chat
{
    public class UtilityChat
    {
        public UtilityChat()
        { }

        public bool TheChatIsActive()
        {
            return FabManager.Shared.LastStatus().Equals(FabState.FabChat);
        }
    }
}
