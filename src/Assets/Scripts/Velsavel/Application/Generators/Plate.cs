/*
 * Builds a descending track one piece at a time around a shared position cursor. Each Create call
 * that passes State() picks one builder (plate group, thin slope, roller, disk chain or tunnel) by
 * a 0–100 roll, and that builder places its entities at the cursor and then moves the cursor down
 * in y and forward in z. Reset must run first, because it zeroes the cursor and counters,
 * snapshots the level into lv and isNewPlant, and pre-places side decorations behind the start.
 * The flags isLastTunnel and isLastThin, which the builders set, steer the next choice. The
 * growing index raises the values passed to SetSpeed and unlocks moving plates. Once the cursor
 * nears the level distance, two finish plates are laid, and after every segment CreateDecorations
 * brings the side rows up to the cursor.
 */
using System;
using DG.Tweening;

namespace Velsavel.Application.Generators
{
    public class Plate : Components
    {
        [UnityEngine.Header("Component settings")]
        public Settings settings;

        /// <summary>
        /// Counts pieces placed since Reset, one per plate group, tunnel, slope, roller or disk; 0
        /// means the begin tunnel comes next, and the speed formulas cap it at 100.
        /// </summary>
        protected int index;
        /// <summary>
        /// Drop cooldown: decremented on every Create once index exceeds 10, and set back to 10
        /// after a drop.
        /// </summary>
        protected int dropIndex;
        protected int decorationsIndex;
        protected bool decorations;
        /// <summary>
        /// Z of the next decoration row pair; rows are laid 28 apart until it passes the cursor.
        /// </summary>
        private float decorationsPosZ;
        /// <summary>
        /// Set before the segment is built, so CreatePlate sees it and skips trampolines, boosts
        /// and the sideways step on a group that is followed by a drop.
        /// </summary>
        private bool drop;
        /// <summary>
        /// The piece just built was a thin slope or a roller; read and cleared by the choice in
        /// Create.
        /// </summary>
        private bool isLastThin;
        /// <summary>
        /// The piece just built was a tunnel or the begin tunnel; read and cleared by the choice in
        /// Create.
        /// </summary>
        private bool isLastTunnel;
        /// <summary>
        /// Selects the first choice table in Create and lets CreateThinSlope roll rollers
        /// regardless of lv.
        /// </summary>
        private bool isNewPlant;

        /// <summary>
        /// Level snapshot taken at Reset; several checks read controller.counter.values.level live
        /// instead.
        /// </summary>
        private int lv;
        protected bool finish;

        [Serializable]
        public struct DecorationSettings
        {
            /// <summary>
            /// Checked only by CreateDecorations; the rows that Reset pre-places ignore it.
            /// </summary>
            public bool active;
            /// <summary>
            /// minCount and maxCount bound the roll that ends each decoration row.
            /// </summary>
            public int minCount;
            public int maxCount;
            /// <summary>
            /// space1 is the x distance of a row's first decoration from the center, and space2 the
            /// gap to each further one: space1 20 with space2 10 gives x = ±20, ±30, ±40.
            /// </summary>
            public int space1;
            public int space2;
        }

        [Serializable]
        public struct PlateSettings
        {
            /// <summary>
            /// When false, CreatePlate creates no plates but still advances the cursor.
            /// </summary>
            public bool active;
            public int minSize;
            public int maxSize;
            /// <summary>
            /// y is the plate's y scale and, times 10, the drop per plate; z is its z scale and,
            /// times 12, the advance per plate; x bounds where loose coins can sit.
            /// </summary>
            public UnityEngine.Vector3 size;
            /// <summary>
            /// x is the lateral limit ±space.x for row steps and moving plates; y and z are the
            /// extra drop and advance after each row.
            /// </summary>
            public UnityEngine.Vector3 space;
        }

        [Serializable]
        public struct Settings
        {
            public PlateSettings plate;
            public DecorationSettings decoration;
        }

        public override void Reset()
        {
            base.Reset();
            finish = false;
            index = 0;
            drop = false;
            isLastThin = false;
            isLastTunnel = false;
            position.x = 0;
            position.y = 0;
            position.z = 0;
            decorationsPosZ = 0;
            lv = controller.counter.values.level;
            // Level 10 and above, or the endless game type, switches Create to the first table.
            if (controller.counter.values.level >= 10 || controller.counter.gameType == BcData.GameType.ENDLESS)
            {
                isNewPlant = true;
            }
            else
            {
                isNewPlant = false;
            }
            decorationsIndex = 1;
            // Pre-places nine row pairs behind the start at z = 22 - 28·i with ±15 jitter, so i =
            // 1 gives about -6 and i = 9 about -230, keeping the 28 spacing that CreateDecorations
            // resumes from z 0.
            for (int i = 1; i < 10; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    // The bound is rolled again on every check of the loop condition, so a row
                    // ends at the first k that reaches a fresh roll, not after one fixed count.
                    for (int k = 0; k < Math.Random(settings.decoration.minCount, settings.decoration.maxCount); k++)
                    {
                        Node t = controller.elements.decoration1.Create();
                        // j = 0 mirrors the row to negative x; the k-th decoration sits space1 +
                        // k·space2 from the center.
                        Node_Position.SetPosition(t, (settings.decoration.space1 + k * settings.decoration.space2) * (j == 0 ? -1 : 1), -50, 22 - 28 * i + Math.Random(-15, 15));
                    }
                }
            }
        }

        /// <summary>
        /// Places a tunnel, may string coins through it, and moves the cursor 120 down and 80
        /// forward in total.
        /// </summary>
        void CreateTunnel()
        {
            index++;

            position.z += 5;

            // spaceX falls roughly between -5 and 5 and is subtracted on the positive side and
            // added otherwise, so a positive roll pulls x toward 0 and a negative one pushes it
            // outward; x is then held within ±11.
            float spaceX = Math.Random(0, 10) - 5;
            if (position.x > 0)
            {
                position.x -= spaceX;
            }
            else
            {
                position.x += spaceX;
            }

            if (position.x > 11)
            {
                position.x = 11;
            }
            else if (position.x < -11)
            {
                position.x = -11;
            }


            Entities.Tunnel t = controller.elements.tunnels.Create() as Entities.Tunnel;
            Node_Position.SetPosition(t, position.x, position.y, position.z);
            // Coins form a diagonal down and forward after parenting to the tunnel, with gap = 60
            // / cnt: cnt 4 gives gap 15 and (y, z) = (-15, 0), (-30, 15), (-45, 30), (-60, 45).
            if (Math.Probably(50))
            {
                int cnt = Math.Random(1, 8);
                float gap = 60f / cnt;
                for (int i = 0; i < cnt; i++)
                {
                    Node c = controller.elements.coin.Create();
                    Node_Misc.SetParent(c, t);
                    Node_Rotation.SetRotationX(c, 45);
                    Node_Position.SetPosition(c, Math.Random(0, 3), -gap * i - 15, gap * i);
                    Node_Scale.SetScale(c, 2);
                }
            }
            position.y -= 120;
            position.z += 75;

            isLastTunnel = true;
        }

        /// <summary>
        /// Places a roller, counted as a thin piece for the next choice.
        /// </summary>
        void CreateRoller()
        {
            isLastThin = true;
            index++;
            // The first piece keeps its x; later ones get the same signed jitter as tunnels, here
            // about ±4.
            if (index > 1)
            {
                float spaceX = Math.Random(0, 8) - 4;
                if (position.x > 0)
                {
                    position.x -= spaceX;
                }
                else
                {
                    position.x += spaceX;
                }
            }

            Entities.Roller t = controller.elements.roller.Create() as Entities.Roller;
            Node_Position.SetPosition(t, position.x, position.y, position.z);
            // 55 plus 0.3 per index up to index 100: index 20 gives 61, and index 100 or more
            // gives 85.
            t.SetSpeed(55 + Math.Min(index, 100) * 0.3);

            position.y -= 100;
            position.z += 170;
        }

        void CreateThinSlope()
        {
            // Below level 3, a plate group replaces the slope; with isNewPlant or from lv 5, a
            // Probably(20) roll gives a roller instead.
            if (lv < 3)
            {
                CreatePlate();
                return;
            }
            if (isNewPlant || lv >= 5)
            {
                if (Math.Probably(20))
                {
                    CreateRoller();
                    return;
                }
            }
            isLastThin = true;
            index++;
            if (index > 1)
            {
                float spaceX = Math.Random(0, 8) - 4;
                if (position.x > 0)
                {
                    position.x -= spaceX;
                }
                else
                {
                    position.x += spaceX;
                }
            }

            Entities.Slope t = null;
            // Up to level 6, or on a Probably(40) roll, the wide slope is used and narrowed by x
            // scale = max(0.6, 1.02 - 0.02·level), so level 6 gives 0.90 and level 21 or more
            // stays at 0.6; otherwise the other slope sits at half the cursor x, nearer the
            // center.
            if (controller.counter.values.level <= 6 || Math.Probably(40))
            {
                t = controller.elements.thinSlope.Create() as Entities.Slope;
                Node_Position.SetPosition(t, position.x, position.y, position.z);
                float x = UnityEngine.Mathf.Max(0.6f, 1.02f - controller.counter.values.level * 0.02f);
                t.meshRender.transform.localScale = new UnityEngine.Vector3(x, 1, 1);
            }
            else
            {
                t = controller.elements.thinSlopeS.Create() as Entities.Slope;
                Node_Position.SetPosition(t, position.x / 2, position.y, position.z);
            }

            // The cursor follows the slope's own length, dropping 1.2 × leng and advancing leng.
            position.y -= t.leng * 1.2f;
            position.z += t.leng;
        }

        /// <summary>
        /// Opens the track at index 0 and marks a tunnel, so the second piece uses the after-tunnel
        /// weights.
        /// </summary>
        void CreateBegin()
        {
            index++;

            Entities.BeginTunnel t = controller.elements.begin.Create() as Entities.BeginTunnel;
            Node_Position.SetPosition(t, position.x, position.y, position.z);

            position.y -= 120;
            position.z += 70;

            isLastTunnel = true;
        }

        /// <summary>
        /// Centers the cursor and lays a 10 × size.y × 10 finish plate; Create calls this twice, so
        /// the second plate sits 50 lower and 120 further on.
        /// </summary>
        void CreateFinish()
        {
            position.x = 0;
            index++;

            Entities.FinishPlate t = controller.elements.finishPlate.Create() as Entities.FinishPlate;
            Node_Scale.SetScale(t, 10, settings.plate.size.y, 10);
            Node_Position.SetPosition(t, position.x, position.y, position.z);
            t.SetIndex(index);
            t.SetSpeed(5);

            position.y -= 50;
            position.z += 120;
        }

        /// <summary>
        /// Builds rnd rows of count plates. Each plate moves the cursor down by size.y·10 and
        /// forward by size.z·12, and each row adds space.y and space.z.
        /// </summary>
        void CreatePlate()
        {
            // Keeps the group's start x between -4.5 and 5.
            if (position.x > 5)
            {
                position.x = 5;
            }
            if (position.x < -4.5f)
            {
                position.x = -4.5f;
            }

            int count = 1;
            int rnd = 1;

            index++;

            // Before index 10, rows hold one or two plates, and two-plate groups may repeat as rnd
            // rows; from index 10, a single row of three or four plates is made.
            if (index < 10)
            {
                count = Math.Random(1, 2);
                switch (count)
                {
                    case 1:
                        rnd = 1;
                        break;

                    case 2:
                        rnd = Math.Random(1, 3);
                        break;
                }
            }
            else
            {
                count = Math.Random(3, 4);
                rnd = 1;
            }

            // A group that takes index to 1 is fixed to one row of three plates; that index later
            // forces a trampoline and a boost on its last plate.
            if (index == 1)
            {
                rnd = 1;
                count = 3;
            }

            bool movingX = false;

            // Moving plates start at lv 10 after index 20, with Probably weight 10 + 3·lv (lv 10
            // gives 40). Direction, leg time and distance are rolled once, so every moving plate
            // of the group moves in step.
            if (lv >= 10 && index > 20)
            {
                movingX = Math.Probably(10 + lv * 3);
            }
            int typeX = Math.Random(0, 1);
            float timeX = Math.Random(1.0, 2.0);
            int moveX = Math.Random(5, 10);

            // Scales the sideways step taken after the last plate of a row.
            float rndSpaceX = Math.Random(0.5, 1.0);

            bool trampolineLast = false;
            // Rolled once per group; only four-plate rows use it, and once it fires,
            // trampolineLast stays set for the rest of the group.
            bool trampoline = Math.Probably(20);


            for (int j = 0; j < rnd; j++)
            {
                // bufferSize.x is the plate width in units of 6, so scale x = width / 6 (6 gives
                // 1, 4 gives about 0.67); moving groups roll a narrower width per row; y and z are
                // the cursor steps per plate.
                UnityEngine.Vector3 bufferSize = new UnityEngine.Vector3(movingX ? Math.Random(4, 6) : 6, settings.plate.size.y * 10, settings.plate.size.z * 12);
                for (int k = 0; k < count; k++)
                {
                    if (settings.plate.active)
                    {
                        Entities.Plate t = controller.elements.plate.Create() as Entities.Plate;
                        Node_Scale.SetScale(t, (1 / 6.0) * bufferSize.x, settings.plate.size.y, settings.plate.size.z);
                        Node_Position.SetPosition(t, position.x, position.y, position.z);
                        t.SetIndex(index);

                        // typeX 0 swings the plate moveX to the left and back, and typeX 1 to the
                        // right and back, each leg taking timeX; targets pass through Math.Range
                        // with the ±space.x limits.
                        if (movingX)
                        {
                            switch (typeX)
                            {
                                case 0:
                                    Node_Position.SetPositionX(t, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
                                    t.Sequence(
                                        Tweener_Move.Move(t, timeX, Math.Range(position.x - moveX, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(DG.Tweening.Ease.InOutSine),
                                        Tweener_Move.Move(t, timeX, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(DG.Tweening.Ease.InOutSine),
                                        Tweener_Misc.Loops(t)
                                    );
                                    break;

                                case 1:
                                    Node_Position.SetPositionX(t, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
                                    t.Sequence(
                                        Tweener_Move.Move(t, timeX, Math.Range(position.x + moveX, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(DG.Tweening.Ease.InOutSine),
                                        Tweener_Move.Move(t, timeX, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(DG.Tweening.Ease.InOutSine),
                                        Tweener_Misc.Loops(t)
                                    );
                                    break;
                            }
                        }

                        // Only a row's first plate enables colliders (passing count) and gets a
                        // speed, and later plates disable theirs. Speed grows with count: at index
                        // 50, counts 1 to 4 give 50, 60, 65 and 70.
                        if (k == 0)
                        {
                            t.EnableColliders(count);

                            switch (count)
                            {
                                case 1:
                                    t.SetSpeed(35 + Math.Min(index, 100) * 0.3);
                                    break;

                                case 2:
                                    t.SetSpeed(45 + Math.Min(index, 100) * 0.3);
                                    break;

                                case 3:
                                    t.SetSpeed(55 + Math.Min(index, 100) * 0.2);
                                    break;

                                case 4:
                                    t.SetSpeed(60 + Math.Min(index, 100) * 0.2);
                                    break;
                            }
                        }
                        else
                        {
                            t.DisableColliders();

                            // k is never 0 here, so coinStart and coinEnd are 0; coinCtn is 8 on
                            // the last plate only, which gives coins at z 0, 4, 8 and 12 on middle
                            // plates and at 0 and 4 on the last.
                            if (count == 4 && trampoline)
                            {
                                trampolineLast = true;
                                int coinStart = k == 0 ? 2 : 0;
                                int coinEnd = k == 0 ? 2 : 0;
                                int coinCtn = (k == count - 1) ? 8 : 0;
                                float offsetW = Math.Random(-0.2, 0.2);

                                for (int i = 0; i < 16 - coinEnd * 2 - coinCtn; i += 4)
                                {
                                    Node c = controller.elements.coin.Create();
                                    Node_Misc.SetParent(c, t);
                                    Node_Position.SetPosition(c, offsetW, 0.5, i + coinEnd + coinStart);
                                    // Each axis divides 2 by the plate's scale on that axis
                                    // (width/6, size.y, size.z): width 6 with size.y 1 gives x 2
                                    // and y 2.
                                    Node_Scale.SetScale(c, 2 / ((1 / 6.0) * bufferSize.x), 2d / settings.plate.size.y, 2d / settings.plate.size.z);
                                }

                            }

                            // Reached only for second and later plates, so a one-plate row never
                            // gets a trampoline, boost or sideways step; a drop or a coin row
                            // skips them too.
                            if (!drop && !trampolineLast)
                            {
                                if (k == count - 1)
                                {
                                    // The last plate gets a trampoline of half the width on a
                                    // Probably(40) roll, and always at index 1. On a moving plate
                                    // it sits at the plate origin half the time; otherwise it sits
                                    // at z 15.62, where a boost may join it. Without a trampoline,
                                    // a boost alone may appear.
                                    if (index == 1 || Math.Probably(40))
                                    {
                                        t.trampoline.Create(true);

                                        Node_Scale.SetScaleX(t.trampoline.element, (1d / bufferSize.x) * 2);
                                        Node_Size.SetSize(t.trampoline.element, bufferSize.x / 2, 1);

                                        if (movingX && Math.Probably(50))
                                        {
                                            Node_Position.SetPosition(t.trampoline, 0, 0, 0);
                                        }
                                        else
                                        {
                                            Node_Position.SetPosition(t.trampoline, 0, 0, 15.62);
                                            if (count > 1)
                                            {
                                                if (index == 1 || Math.Probably(50))
                                                {
                                                    t.boost.Create(true);
                                                }
                                            }
                                        }
                                    }
                                    else if (Math.Probably(50))
                                    {
                                        t.boost.Create(true);
                                    }

                                    // Steps x by width × rndSpaceX: inward when within one step of
                                    // a ±space.x edge, otherwise to a random side; space.x 10,
                                    // width 6 and rndSpaceX 0.5 give step 3, so x = -8 (below -7)
                                    // becomes -5.
                                    int side = Math.Probably(50) ? -1 : 1;
                                    if (position.x < -settings.plate.space.x + bufferSize.x * rndSpaceX)
                                    {
                                        position.x += bufferSize.x * rndSpaceX;
                                    }
                                    else if (position.x > settings.plate.space.x - bufferSize.x * rndSpaceX)
                                    {
                                        position.x -= bufferSize.x * rndSpaceX;
                                    }
                                    else
                                    {
                                        position.x = Math.Range(position.x + bufferSize.x * rndSpaceX * side, -settings.plate.space.x, settings.plate.space.x);
                                    }
                                }
                                else
                                {
                                    // Only the third plate of a four-plate row has k > 1 without
                                    // being last, so only it can get a loose coin, placed 1.5
                                    // inside each edge and divided by size.x.
                                    if (index > 1 && (k > 1 && Math.Probably(50)))
                                    {
                                        Node c = controller.elements.coin.Create();
                                        Node_Misc.SetParent(c, t);
                                        Node_Position.SetPosition(c, Math.Random((-settings.plate.size.x / 2) + 1.5, (settings.plate.size.x / 2) - 1.5) / settings.plate.size.x, 0.5, 6);
                                        Node_Scale.SetScale(c, 2 / ((1 / 6.0) * bufferSize.x), 2d / settings.plate.size.y, 2d / settings.plate.size.z);
                                    }
                                }
                            }
                        }
                    }

                    // The cursor advances after every plate, whether created or not.
                    position.y -= bufferSize.y;
                    position.z += bufferSize.z;
                }

                position.y -= settings.plate.space.y;
                position.z += settings.plate.space.z;
            }
        }

        /// <summary>
        /// Below lv 2, a plate group replaces the disks; otherwise a chain of rnd disks is laid.
        /// </summary>
        void CreateDisk()
        {
            if (lv < 2)
            {
                CreatePlate();
                return;
            }
            int rnd = Math.Random(1, 5);
            int type = 0;
            int roll = Math.Random(0, 100);
            // roll picks one type for the whole chain: above level 6, over 75 gives mixed, over 55
            // triangle and over 35 diamond; at levels 5–6, over 70 gives diamond and over 40
            // triangle; at level 4, over 60 gives diamond; anything else gives a circle.
            if (controller.counter.values.level > 6)
            {
                if (roll > 75)
                {
                    type = 3;
                }
                else if (roll > 55)
                {
                    type = 2;
                }
                else if (roll > 35)
                {
                    type = 1;
                }
            }
            else if (controller.counter.values.level > 4)
            {
                if (roll > 70)
                {
                    type = 1;
                }
                else if (roll > 40)
                {
                    type = 2;
                }
            }
            else if (controller.counter.values.level > 3)
            {
                if (roll > 60)
                {
                    type = 1;
                }
            }
            for (int i = 0; i < rnd; i++)
            {
                index++;

                // Every disk after the first piece gets a signed x jitter of about ±3.
                if (index > 1)
                {
                    float spaceX = Math.Random(0, 6) - 3;
                    if (position.x > 0)
                    {
                        position.x -= spaceX;
                    }
                    else
                    {
                        position.x += spaceX;
                    }
                }

                Entities.Disk t = null;
                switch (type)
                {
                    case 0:
                        t = controller.elements.diskCircle.Create() as Entities.Disk;
                        // Circles may move under the same lv and index rule as plates, but each
                        // disk rolls its own direction, time and distance.
                        if (lv >= 10 && index > 20)
                        {
                            bool movingX = Math.Probably(10 + lv * 3);
                            int typeX = Math.Random(0, 1);
                            float timeX = Math.Random(1.0, 2.0);
                            int moveX = Math.Random(5, 10);
                            if (movingX)
                            {
                                switch (typeX)
                                {
                                    case 0:
                                        Node_Position.SetPositionX(t, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
                                        t.Sequence(
                                            Tweener_Move.Move(t, timeX, Math.Range(position.x - moveX, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(DG.Tweening.Ease.InOutSine),
                                            Tweener_Move.Move(t, timeX, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(DG.Tweening.Ease.InOutSine),
                                            Tweener_Misc.Loops(t)
                                        );
                                        break;

                                    case 1:
                                        Node_Position.SetPositionX(t, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
                                        t.Sequence(
                                            Tweener_Move.Move(t, timeX, Math.Range(position.x + moveX, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(DG.Tweening.Ease.InOutSine),
                                            Tweener_Move.Move(t, timeX, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(DG.Tweening.Ease.InOutSine),
                                            Tweener_Misc.Loops(t)
                                        );
                                        break;
                                }
                            }
                        }
                        break;

                    case 1:
                        t = controller.elements.diskDiamond.Create() as Entities.Disk;
                        break;

                    case 2:
                        t = controller.elements.diskTriangle.Create() as Entities.Disk;
                        break;

                    case 3:
                        // The mixed type rolls the shape per disk: below 40 a circle, below 70 a
                        // diamond, otherwise a triangle.
                        roll = Math.Random(0, 100);
                        if (roll < 40)
                        {
                            t = controller.elements.diskCircle.Create() as Entities.Disk;
                        }
                        else if (roll < 70)
                        {
                            t = controller.elements.diskDiamond.Create() as Entities.Disk;
                        }
                        else
                        {
                            t = controller.elements.diskTriangle.Create() as Entities.Disk;
                        }
                        break;
                }
                // rndScale lies about 0.3 to 0.7 and shrinks both the disk and the step: rndScale
                // 0.5 with leng 20 drops the cursor 30 and advances it 10.
                float rndScale = Math.Random(0.0f, 0.4f) + 0.3f;
                Node_Scale.SetScale(t, rndScale, 1, rndScale);
                Node_Position.SetPosition(t, position.x, position.y, position.z);
                t.SetSpeed(55 + Math.Min(index, 100) * 0.3);
                position.y -= t.leng * 3 * rndScale;
                position.z += t.leng * rndScale;
            }
        }

        /// <summary>
        /// Lays row pairs every 28 in z up to the cursor's truncated z, all at the cursor's current
        /// height plus 100: from 0 with the cursor at z 100, rows go at 0, 28, 56 and 84, and
        /// decorationsPosZ ends at 112.
        /// </summary>
        void CreateDecorations()
        {
            if (settings.decoration.active)
            {
                int positionZ = (int)position.z;
                while (decorationsPosZ < positionZ)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        // As in Reset, the bound is re-rolled on each loop check.
                        for (int k = 0; k < Math.Random(settings.decoration.minCount, settings.decoration.maxCount); k++)
                        {
                            Node t = controller.elements.decoration1.Create();
                            Node_Position.SetPosition(t, (settings.decoration.space1 + k * settings.decoration.space2) * (j == 0 ? -1 : 1), position.y + 100, decorationsPosZ);
                        }
                    }
                    decorationsPosZ += 28;
                }
            }
        }

        /// <summary>
        /// Adds one segment per call while State() allows it, then brings decorations up to the
        /// cursor and applies any drop or finish offset.
        /// </summary>
        public override void Create()
        {
            base.Create();

            if (State())
            {
                drop = false;

                // The test uses dropIndex before the decrement, so after a drop sets it to 10,
                // eleven calls pass (values 10 down to 0) before the twelfth, seeing -1, may roll
                // Probably(10).
                if (index > 10)
                {
                    if (dropIndex-- < 0)
                    {
                        if (Math.Probably(10))
                        {
                            drop = true;
                        }
                    }
                }

                // Finishes once the cursor is within 50 plus the revive offset of levelDistance
                // (levelDistance 1000 with offset 0 triggers at z 950); after finish is set this
                // test is skipped, and later calls take the normal choice.
                if (!finish && position.z + 50 + controller.counter.values.characterRevivePositionZ >= controller.counter.values.levelDistance)
                {
                    finish = true;
                    CreateFinish();
                    CreateFinish();
                }
                else
                {
                    // index is 0 only right after Reset, so the begin tunnel always opens the
                    // track.
                    if (index == 0)
                    {
                        CreateBegin();
                    }
                    else
                    {
                        // v picks a builder by cumulative thresholds; the table depends on
                        // isNewPlant and on the kind of the previous piece.
                        int v = Math.Random(0, 100);

                        if (isNewPlant)
                        {
                            if (isLastTunnel)
                            {
                                // After a tunnel, both flags are cleared and the builder may set
                                // one again: below 20 gives a tunnel, below 45 a thin slope, below
                                // 65 a disk, otherwise a plate.
                                isLastTunnel = false;
                                isLastThin = false;
                                if (v < 20)
                                {
                                    CreateTunnel();
                                }
                                else if (v < 45)
                                {
                                    CreateThinSlope();
                                }
                                else if (v < 65)
                                {
                                    CreateDisk();
                                }
                                else
                                {
                                    CreatePlate();
                                }
                            }
                            else if (isLastThin)
                            {
                                isLastThin = false;
                                // After a thin piece: below 35 a tunnel, 35–49 a thin slope only
                                // above level 9 (otherwise a plate), below 80 a plate, otherwise a
                                // disk.
                                if (v < 35)
                                {
                                    CreateTunnel();
                                }
                                else if (v < 50 && controller.counter.values.level > 9)
                                {
                                    CreateThinSlope();
                                }
                                else if (v < 80)
                                {
                                    CreatePlate();
                                }
                                else
                                {
                                    CreateDisk();
                                }
                            }
                            else
                            {
                                // After any other piece: below 25 a tunnel, below 55 a thin slope,
                                // below 65 a disk, otherwise a plate.
                                if (v < 25)
                                {
                                    CreateTunnel();
                                }
                                else if (v < 55)
                                {
                                    CreateThinSlope();
                                }
                                else if (v < 65)
                                {
                                    CreateDisk();
                                }
                                else
                                {
                                    CreatePlate();
                                }
                            }
                        }
                        else
                        {
                            if (isLastTunnel)
                            {
                                // With isNewPlant false, a thin slope never directly follows a
                                // tunnel: below 20 gives a tunnel, below 80 a plate, otherwise a
                                // disk.
                                isLastTunnel = false;
                                isLastThin = false;
                                if (v < 20)
                                {
                                    CreateTunnel();
                                }
                                else if (v < 80)
                                {
                                    CreatePlate();
                                }
                                else
                                {
                                    CreateDisk();
                                }
                            }
                            else if (isLastThin)
                            {
                                isLastThin = false;
                                // After a thin piece: below 30 a tunnel, 30–49 a thin slope only
                                // above level 9, below 85 a plate, otherwise a disk.
                                if (v < 30)
                                {
                                    CreateTunnel();
                                }
                                else if (v < 50 && controller.counter.values.level > 9)
                                {
                                    CreateThinSlope();
                                }
                                else if (v < 85)
                                {
                                    CreatePlate();
                                }
                                else
                                {
                                    CreateDisk();
                                }
                            }
                            else
                            {
                                // Otherwise: below 25 a tunnel, below 55 a thin slope, below 90 a
                                // plate, otherwise a disk.
                                if (v < 25)
                                {
                                    CreateTunnel();
                                }
                                else if (v < 55)
                                {
                                    CreateThinSlope();
                                }
                                else if (v < 90)
                                {
                                    CreatePlate();
                                }
                                else
                                {
                                    CreateDisk();
                                }
                            }
                        }
                    }
                }

                // Runs after the builder so the decorations reach the cursor's new z.
                CreateDecorations();

                // A drop lowers the next piece by about 100 to 300 and restarts the cooldown.
                if (drop)
                {
                    position.y -= Math.Random(100.0, 300.0);
                    dropIndex = 10;
                }

                // After finish, each call lowers the cursor by another 10.
                if (finish)
                {
                    position.y -= 10;
                }
            }
        }
    }
}
