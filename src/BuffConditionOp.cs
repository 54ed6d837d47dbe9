// This seems as good a place as any to put this. Basic operator enum
public enum BuffConditionOp
{
    Equal,
    GreaterThan,
    LessThan,
    GreaterThanOrEqual,
    LessThanOrEqual,
    NotEqual
}
