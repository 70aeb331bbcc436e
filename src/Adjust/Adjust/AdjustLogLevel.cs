/*
 * Log severity levels, numbered from Verbose at 1 up to Assert at 6.
 */
using UnityEngine;

namespace com.adjust.sdk {
    public enum AdjustLogLevel {
        Verbose = 1,
        Debug   = 2,
        Info    = 3,
        Warn    = 4,
        Error   = 5,
        Assert  = 6
    };
}
