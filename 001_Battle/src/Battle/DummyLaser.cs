/*
 * Shows a bullet's effect as a laser that first grows 25 units along local negative x, then slides
 * the whole line the same distance and stops the effect. Initialize reads the bullet speed and
 * effect label, StartShow plays the effect and takes its LineRenderer, and Update advances the two
 * stages from elapsedTime. Each stage lasts 25 divided by the bullet speed, so a speed of 50 gives
 * 0.5 s per stage. With effect label -1 there is nothing to show, and the component destroys
 * itself.
 */
namespace Battle
{
    using System;
    using UnityEngine;

    internal class DummyLaser : BattleBehaviour
    {
        private const float LaserLength = -25f;
        [SerializeField]
        private int bulletId;
        [SerializeField]
        private TBeffect.Handle effectHandle;
        [SerializeField]
        private float bulletSpeed;
        private GameObject laserObject;
        private LineRenderer lineRenderer;
        [SerializeField]
        private float elapsedTime;
        [SerializeField]
        private float duration;
        [SerializeField]
        private bool isShowing;
        [SerializeField]
        private bool isExtended;
        [SerializeField]
        private Vector3 offset;

        public DummyLaser()
        {
            this.offset = Vector3.zero;
        }

        public void Initialize(int bulletId)
        {
            this.bulletId = bulletId;
            this.bulletSpeed = g_db.BulletParam.get_bulletSpeed(this.bulletId);
            if (g_db.BulletParam.get_bulletEffectLabel(this.bulletId) == -1)
            {
                // Object.Destroy on this removes only this component, not its GameObject.
                UnityEngine.Object.Destroy(this);
            }
        }

        private void Start()
        {
            TBeffect.InitHandle(ref this.effectHandle);
            // Start clears isShowing, so StartShow must run after Start for the laser to appear.
            this.isShowing = false;
        }

        public void StartShow(Vector3 position)
        {
            int num = g_db.BulletParam.get_bulletEffectLabel(this.bulletId);
            if (num != -1)
            {
                this.effectHandle = TBeffect.Play(num, position, Quaternion.identity, -1f, null);
                this.elapsedTime = 0f;
                this.duration = Mathf.Abs(LaserLength) / this.bulletSpeed;
                this.offset = Vector3.zero;
                GameObject target = this.effectHandle._obj;
                this.lineRenderer = target.GetComponentInChildren<LineRenderer>();
                // Index 2 is the third line point, used as the moving tip; it starts at the
                // origin.
                this.lineRenderer.SetPosition(2, this.offset);
                this.laserObject = this.lineRenderer.gameObject;
                this.isShowing = true;
                this.isExtended = false;
            }
            else
            {
                UnityEngine.Object.Destroy(this);
            }
        }

        private void Update()
        {
            if (this.isShowing)
            {
                this.elapsedTime += Time.deltaTime;
                float t = this.elapsedTime / this.duration;
                if (!this.isExtended)
                {
                    // When the growth stage completes, elapsedTime restarts at zero for the slide
                    // stage, and any time past the end of growth is dropped.
                    if (t >= 1f)
                    {
                        t = 1f;
                        this.elapsedTime = 0f;
                        this.isExtended = true;
                    }
                    this.offset = new Vector3(LaserLength * t, 0f, 0f);
                    this.lineRenderer.SetPosition(2, this.offset);
                }
                else
                {
                    // After the slide the effect is stopped, and Update does nothing more until
                    // StartShow is called again.
                    if (t >= 1f)
                    {
                        t = 1f;
                        TBeffect.ForceStop(this.effectHandle);
                        this.isShowing = false;
                    }
                    this.offset = new Vector3(LaserLength * t, 0f, 0f);
                    // The slide stage moves the whole line object rather than its tip, so the
                    // laser keeps its full length while it travels.
                    this.laserObject.transform.localPosition = this.offset;
                }
            }
        }
    }
}
