internal unsafe partial class NativeMethods
{
    public static void SetIntValue(ATL.IntSetterTarget* target, int value)
    {
        *(int*)target = value;
    }

    public static void SetControlPointer(ATL.ControlSetter* target, ComObject* control)
    {
        *(ComObject**)target = control;
    }

    public static void ReleaseControlSetter(ATL.ControlSetter* target)
    {
        *(ComObject**)target = null;
    }

    public static int CopyHandleValue(ATL.BoolHolder* source)
    {
        return *(int*)source;
    }

    public static void AddFlagReference(FlagObjectData* flag)
    {
        flag->References++;
    }

    public static void ReleaseFlagReference(FlagObjectData* flag)
    {
        flag->References--;
    }
}
