/*
 * Evaluation modes take implicit values by position, BETA being 0 and NOT_EVALUATED 7, so
 * reordering changes them.
 */
namespace FendaZa
{
    public enum e_EvaluationType
    {
        BETA,
        FREEWARE,
        BETA_FREEWARE,
        EVAL_LIMIT_BY_TIME,
        EVAL_LIMIT_BY_FUNCTIONS,
        EVAL_LIMIT_BY_TIME_AND_FUNCTIONS,
        EVAL_LIMIT_BY_TIME_AND_EXPERATION_LIMITED_FUNCTIONS,
        NOT_EVALUATED
    }
}
