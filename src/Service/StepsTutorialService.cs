using Velterel.Model;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.Service
{
    public class StepsTutorialService : IStepsTutorialService
    {
        [Inject]
        public IStepsTutorialModel StepsTutorialModel { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        private static StepsTutorialService _instance;

        public static StepsTutorialService Instance()
        {
            return _instance;
        }

        public void Init()
        {
            _instance = this;
            ProfilerUtils.Log("StepsTutorialService. Current step - " + StepsTutorialModel.GetCurrentStepData().StepId, 0, 100);
        }

        public bool IsStepActive(string stepId, int stepProgress)
        {
            StepData currentStep = StepsTutorialModel.GetCurrentStepData();
            return currentStep.StepId == stepId && currentStep.StepProgress == stepProgress;
        }

        public void CompleteStep(string stepId, int stepProgress)
        {
            if (!IsStepActive(stepId, stepProgress))
            {
                return;
            }

            StepsTutorialModel.CompleteCurrentStep();
            dispatcher.Dispatch(StepsTutorialEvent.TutorialStepChanged);
        }
    }
}
