/*
 * Holds the single, process-wide deep-link target. SetSectionToGoFromLink maps the ending of a
 * link to a section and a notification type, NeedToGoInSection reports whether a target is
 * pending, and ResetSectionToGo sets it back to None. Callers read SectionToGo and
 * NotificationType between those calls, and the singleton is created on the first access to
 * Instance.
 */
using NewLoyalty.Enums;
using System;

namespace NewLoyalty.Managers
{
    public class DeepLinkingManager
    {
        private static DeepLinkingManager instance;
        private DeepLinkingSections _sectionToGo;
        NotificationTypeEnum _notificationType = NotificationTypeEnum.NONE;

        #region Properties

        public static DeepLinkingManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new DeepLinkingManager();
                return instance;
            }
        }

        public NotificationTypeEnum NotificationType
        {
            get { return _notificationType; }
            set { _notificationType = value; }
        }

        public DeepLinkingSections SectionToGo
        {
            get { return _sectionToGo; }
            set { _sectionToGo = value; }
        }

        #endregion


        private DeepLinkingManager()
        {
        }



        public bool SetSectionToGoFromLink(String link)
        {
            // Only a null or empty link returns false; every non-empty link returns true.
            if (String.IsNullOrEmpty(link))
                return false;

            // The suffixes are tested in this order, and the first one that matches decides the
            // section.
            if (link.EndsWith("loyalty"))
            {
                _sectionToGo = DeepLinkingSections.Loyalty;
                NotificationType = NotificationTypeEnum.LOYALTY_HP;
                return true;
            }
            else if (link.EndsWith("home"))
            {
                _sectionToGo = DeepLinkingSections.Home;
                NotificationType = NotificationTypeEnum.HOMEPAGE;
                return true;
            }
            else if (link.EndsWith("enelpremia"))
            {
                _sectionToGo = DeepLinkingSections.Loyalty_evvanix_premia;
                NotificationType = NotificationTypeEnum.LOYALTY_HP;
                return true;
            }

            else
            {
                // A link that matches no suffix falls back to Home, but NotificationType keeps
                // whatever value it held before, which is NONE on a fresh instance.
                _sectionToGo = DeepLinkingSections.Home;
                return true;
            }
        }

        public void ResetSectionToGo()
        {
            // NotificationType is not touched here, so it keeps the last value set from a link.
            _sectionToGo = DeepLinkingSections.None;
        }

        public bool NeedToGoInSection()
        {
            return _sectionToGo != DeepLinkingSections.None;
        }

    }
}
