// Stand-in for Cinemachine's camera: its lens, which a Camera on the same object takes each frame
// (the brain's part).
using UnityEngine;

namespace Unity.Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineCamera : MonoBehaviour
    {
        public LensSettings Lens = new LensSettings { FieldOfView = 60 };

        private void LateUpdate()
        {
            if (TryGetComponent(out Camera camera))
            {
                camera.fieldOfView = Lens.FieldOfView;
            }
        }
    }
}
