public static class StageConstants
{
    /// <summary>
    /// Child indices under a SelectStageAnswer.
    /// </summary>
    public enum AnswerObjects
    {
        Values,
        Answers
    }
}
