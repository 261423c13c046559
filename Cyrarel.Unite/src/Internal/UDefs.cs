/*
 * Small enums for relational operators, test step blocks and the outcome of evaluating an event.
 */
namespace Cyrarel.Unite.Internal {

    public enum RelationalOperator { 
        Equal, 
        GreaterEqual 
    }

    public enum TestBlock { 
        Init, 
        Body, 
        Cleanup 
    } 

    public enum EvaluationStatus {
        PatternSatisfied,
        PatternNotYetSatisfied,
        EventNotUsed 
    }
}
