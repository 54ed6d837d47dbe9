/*
 * Template popup content with no setup of its own: it reports its prefab path and background size
 * to the template popup and signals readiness at once.
 */
using UnityEngine;
using EB;

namespace TemplatePopups {
    public class DailyLoginInfo : TemplatePopup.TemplatePopupContent
    {
        public const string PREFAB_PATH = "UI/Popups/TemplatePopups/DailyLoginInfo";
    
        public Vector2 BgSize = new Vector2(830f, 565f);
    
    
        /// Constructor
        public DailyLoginInfo() : base() {}
    
    
        public override Vector2 BGSize { get { return BgSize; } }
        public override string PrefabPath { get { return PREFAB_PATH; } }
    
        /// Initialization
        public override void InitializeContent(object initData, Window controller, Action onReady)
        {
            // Readiness is signalled straight away; initData and controller are never read.
            FuseUtil.SafeInvoke(onReady);
        }
    
    
        /// TearDown
        // DOES NOTHING RIGHT NOW
        public override void TearDown()
        {
        }
    }
}
