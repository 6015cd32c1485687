/*
 * A button that, on creation, takes an application entry from the applications controller, shows
 * its name and an icon loaded from Resources at the bundle path, and on click passes the stored id
 * and bundle to AdsManager.OpenApplication.
 */
namespace Velsavel.Application.Misc
{
    public class DisplayApplication : Velsavel.Entities.Button
    {
        [UnityEngine.Header("DisplayApplication references")]
        public Controller controller;
        public Node icon;
        public Velsavel.Entities.Text text;

        protected string id;
        protected string name;
        protected string bundle;

        protected override void OnCreate()
        {
            base.OnCreate();

            ConApplications.Structure.Application application = controller.controllers.applications.GetApplication();
            id = application.id;
            name = application.name;
            bundle = application.bundle;
            text.SetData(name);
            // Resources.Load treats bundle as a resource path; the as cast yields null when no
            // Sprite is found there.
            Node_Misc.ChangeSprite(icon, UnityEngine.Resources.Load(bundle, typeof(UnityEngine.Sprite)) as UnityEngine.Sprite);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();
            global::AdsManager.Instance.OpenApplication(id, bundle);
        }
    }
}
