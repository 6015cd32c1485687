/*
 * A numbered mission whose task and target follow from its index. Tasks cycle through coins,
 * score, jumps and boosts, and each full cycle raises the target. Game events reach it through the
 * On methods, which add progress only for the matching task until the target is met; the mission
 * then marks itself complete and tells the environment.
 */
namespace Velsavel.Application.Misc
{
    public class Mission
    {
        public enum State { NORMAL, COMPLETE }
        public enum Task { CURRENCY, SCORE, JUMP, BOOST }

        public int index;
        public State state;

        protected Controller controller;
        protected Task task;
        protected int target;
        protected int progress;

        public Mission(Controller controller, int index)
        {
            this.controller = controller;
            this.index = index;
            this.state = State.NORMAL;
            // Indexes start at 1, and index 0 would give a task outside the enum; index 6 gives
            // task SCORE in round 1, with target 500 + 250 = 750.
            this.task = (Task)((index - 1) % 4);

            int round = (index - 1) / 4;
            switch (task)
            {
                case Task.CURRENCY: target = 10 + 5 * round; break;
                case Task.SCORE: target = 500 + 250 * round; break;
                case Task.JUMP: target = 3 + round; break;
                case Task.BOOST: target = 3 + round; break;
            }
        }

        public virtual void OnMenu()
        {
            if (state == State.NORMAL)
            {
                // Only unfinished missions lose progress when the menu opens, so progress counts
                // within one run while completions stay.
                progress = 0;
            }
        }

        public virtual void OnGame()
        {
        }

        public virtual void OnFinish()
        {
        }

        public virtual void OnCurrency(int value)
        {
            Progress(Task.CURRENCY, value);
        }

        public virtual void OnScore(int value)
        {
            Progress(Task.SCORE, value);
        }

        public virtual void OnJump(int value)
        {
            Progress(Task.JUMP, value);
        }

        public virtual void OnBoost(int value)
        {
            Progress(Task.BOOST, value);
        }

        protected virtual void Progress(Task task, int value)
        {
            if (state != State.NORMAL || this.task != task)
            {
                return;
            }

            // Progress is clamped at the target: target 500, progress 480 and a gain of 30 give
            // 500 and complete the mission. After that, the state check ignores further events, so
            // the environment is told once.
            progress = System.Math.Min(progress + value, target);
            if (progress >= target)
            {
                state = State.COMPLETE;
                controller.environment.OnMissionComplete();
            }
        }

        public virtual int GetIndex()
        {
            return index;
        }

        public virtual string GetDescription()
        {
            switch (task)
            {
                case Task.CURRENCY: return "Collect " + target + " coins in one run: " + progress + "/" + target;
                case Task.SCORE: return "Score " + target + " in one run: " + progress + "/" + target;
                case Task.JUMP: return "Make " + target + " jumps in one run: " + progress + "/" + target;
                default: return "Take " + target + " boosts in one run: " + progress + "/" + target;
            }
        }
    }
}
