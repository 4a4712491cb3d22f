/* Stand-in for the haptic device SDK (hdl.dll), which exists only for Windows: a plain device, not
 * a rebuilt one. It has only the five calls the module makes (hdlStart, hdlStop, hdlDestroyServoOp,
 * hdlUninitDevice, hdlGetState), and it keeps just the state that they change and hdlGetState
 * reports. The program's set-up calls (hdlInitNamedDevice, hdlCreateServoOp) are not in the
 * module, so the device starts as they leave it: initialised, with the servo loop not yet started.
 * It needs no homing, so it counts as calibrated while it is initialised, and it runs no servo
 * callbacks. A handle of -1 (HDL_INVALID_HANDLE) names nothing. */

/* The bits of hdlGetState, as hdl.h defines them. */
#define HDAL_UNINITIALIZED 1u
#define HDAL_SERVO_NOT_STARTED 2u
#define HDAL_NOT_CALIBRATED 4u

static int initialised = 1, running = 0;

void hdlStart(void)
{
    running = 1;
}

void hdlStop(void)
{
    running = 0;
}

/* The stand-in calls no servo callbacks, so removing one leaves nothing to change. */
void hdlDestroyServoOp(int op)
{
    (void)op;
}

void hdlUninitDevice(int device)
{
    if (device != -1)
        initialised = 0;
}

unsigned int hdlGetState(void)
{
    unsigned int state = 0;
    if (!initialised)
        state |= HDAL_UNINITIALIZED | HDAL_NOT_CALIBRATED;
    if (!running)
        state |= HDAL_SERVO_NOT_STARTED;
    return state;
}
