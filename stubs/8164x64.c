/*
 * Stand-in for the motion card's native driver 8164x64.dll: the card and its driver are
 * hardware and are not rebuilt here. This plain stand-in for one card of four axes (0-3)
 * exports only the functions that src/PCI8164.cs calls, with the signatures that
 * src/PCI8164Wrapper.cs declares. Each axis keeps what it was told, so the getters read it back.
 * The build compiles it with gcc as lib8164x64.so beside the assemblies.
 *
 * When the environment variable PCI8164_TRACE names a file, every call appends one line to it:
 * the function's name, then its input arguments, separated by spaces.
 *
 * When the environment variable PCI8164_CARDS is 0, no card is present and _8164_initial fails.
 *
 * Return codes: 0 no error; ERR_AXIS an axis outside 0-3; ERR_FILE a configuration file that
 * cannot be opened; ERR_CHANNEL a digital output channel outside 0-15; ERR_NO_CARD no card found.
 * Status word of _8164_get_io_status: STS_SERVO_ON while the servo is on, STS_MOVING while the
 * axis runs.
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define AXES 4
#define ERR_AXIS (-1)
#define ERR_FILE (-2)
#define ERR_CHANNEL (-3)
#define ERR_NO_CARD (-4)
#define STS_SERVO_ON 0x0001
#define STS_MOVING 0x0002

struct axis
{
	double pos;
	double cmd;
	double target;
	double err_offset;	/* command less position at the last reset of the error counter */
	double vel;			/* speed of a tv move, 0 when the axis stands */
	double since;		/* when pos and cmd were last brought up to date */
	int servo;
};

static struct axis axes[AXES];
static unsigned short dio;

static void trace(const char *name, const char *fmt, ...)
{
	const char *path = getenv("PCI8164_TRACE");
	char line[4096];
	int n;
	va_list args;
	FILE *f;

	if (path == NULL || *path == '\0')
		return;
	n = snprintf(line, sizeof line, "%s", name);
	va_start(args, fmt);
	vsnprintf(line + n, sizeof line - n, fmt, args);
	va_end(args);
	f = fopen(path, "a");
	if (f == NULL)
		return;
	fprintf(f, "%s\n", line);
	fclose(f);
}

static double now(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return ts.tv_sec + ts.tv_nsec / 1e9;
}

/* The axis, its position and command brought up to date with a running tv move; NULL when there is no such axis. */
static struct axis *axis_of(short AxisNo)
{
	struct axis *a;
	double t = now();

	if (AxisNo < 0 || AxisNo >= AXES)
		return NULL;
	a = &axes[AxisNo];
	a->pos += a->vel * (t - a->since);
	a->cmd += a->vel * (t - a->since);
	a->since = t;
	return a;
}

static short code(short AxisNo)
{
	return axis_of(AxisNo) ? 0 : ERR_AXIS;
}

/* Ends any running move at pos; position, command and target alike. */
static short move_to(short AxisNo, double pos)
{
	struct axis *a = axis_of(AxisNo);

	if (a == NULL)
		return ERR_AXIS;
	a->pos = a->cmd = a->target = pos;
	a->vel = 0;
	return 0;
}

/* -------------------- card -------------------- */

short _8164_initial(short *ExistCards)
{
	const char *cards = getenv("PCI8164_CARDS");

	trace(__func__, "");
	if (cards != NULL && strcmp(cards, "0") == 0)
	{
		*ExistCards = 0;
		return ERR_NO_CARD;
	}
	memset(axes, 0, sizeof axes);
	dio = 0;
	*ExistCards = 1;
	return 0;
}

short _8164_close(void)
{
	trace(__func__, "");
	return 0;
}

short _8164_config_from_file(const char *Filename)
{
	FILE *f;

	trace(__func__, " %s", Filename);
	f = fopen(Filename, "r");
	if (f == NULL)
		return ERR_FILE;
	fclose(f);
	return 0;
}

short _8164_int_control(unsigned short CardNo, unsigned short intFlag)
{
	trace(__func__, " %u %u", CardNo, intFlag);
	return 0;
}

short _8164_d_output(short CardNo, short ChNo, short value)
{
	trace(__func__, " %d %d %d", CardNo, ChNo, value);
	if (ChNo < 0 || ChNo > 15)
		return ERR_CHANNEL;
	if (value)
		dio |= 1u << ChNo;
	else
		dio &= ~(1u << ChNo);
	return 0;
}

/* Each input reads the output of the same number, as if they were wired together. */
short _8164_get_dio_status(short CardNo, unsigned short *dio_sts)
{
	trace(__func__, " %d", CardNo);
	*dio_sts = dio;
	return 0;
}

/* -------------------- axis setup -------------------- */

short _8164_set_pls_outmode(short AxisNo, short pls_outmode)
{
	trace(__func__, " %d %d", AxisNo, pls_outmode);
	return code(AxisNo);
}

short _8164_set_pls_iptmode(short AxisNo, short pls_iptmode, short pls_logic)
{
	trace(__func__, " %d %d %d", AxisNo, pls_iptmode, pls_logic);
	return code(AxisNo);
}

short _8164_set_feedback_src(short AxisNo, short Src)
{
	trace(__func__, " %d %d", AxisNo, Src);
	return code(AxisNo);
}

short _8164_set_soft_limit(short AxisNo, int PLimit, int NLimit)
{
	trace(__func__, " %d %d %d", AxisNo, PLimit, NLimit);
	return code(AxisNo);
}

short _8164_enable_soft_limit(short AxisNo, short Action)
{
	trace(__func__, " %d %d", AxisNo, Action);
	return code(AxisNo);
}

short _8164_disable_soft_limit(short AxisNo)
{
	trace(__func__, " %d", AxisNo);
	return code(AxisNo);
}

short _8164_set_el(short AxisNo, short el_mode)
{
	trace(__func__, " %d %d", AxisNo, el_mode);
	return code(AxisNo);
}

short _8164_set_alm(short AxisNo, short alm_logic, short alm_mode)
{
	trace(__func__, " %d %d %d", AxisNo, alm_logic, alm_mode);
	return code(AxisNo);
}

short _8164_set_home_config(short AxisNo, short home_mode, short org_logic, short ez_logic, short ez_count, short erc_out)
{
	trace(__func__, " %d %d %d %d %d %d", AxisNo, home_mode, org_logic, ez_logic, ez_count, erc_out);
	return code(AxisNo);
}

short _8164_set_trigger_comparator(short AxisNo, short CmpSrc, short CmpMethod, double Data)
{
	trace(__func__, " %d %d %d %g", AxisNo, CmpSrc, CmpMethod, Data);
	return code(AxisNo);
}

/* The table's entries are traced as one argument, separated by commas. */
short _8164_build_compare_table(short AxisNo, const double *TableArray, int Size, short Device)
{
	char table[2048] = "";
	int n = 0;
	int i;

	for (i = 0; i < Size && n < (int)sizeof table - 32; i++)
		n += snprintf(table + n, sizeof table - n, i ? ",%g" : "%g", TableArray[i]);
	trace(__func__, " %d %s %d %d", AxisNo, table, Size, Device);
	return code(AxisNo);
}

short _8164_set_auto_compare(short AxisNo, short SelectSrc)
{
	trace(__func__, " %d %d", AxisNo, SelectSrc);
	return code(AxisNo);
}

short _8164_set_int_factor(short AxisNo, unsigned int int_factor)
{
	trace(__func__, " %d %u", AxisNo, int_factor);
	return code(AxisNo);
}

short _8164_set_servo(short AxisNo, short on_off)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d %d", AxisNo, on_off);
	if (a == NULL)
		return ERR_AXIS;
	a->servo = on_off != 0;
	return 0;
}

/* -------------------- counters -------------------- */

short _8164_set_position(short AxisNo, double Pos)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d %g", AxisNo, Pos);
	if (a == NULL)
		return ERR_AXIS;
	a->pos = Pos;
	return 0;
}

short _8164_get_position(short AxisNo, double *Pos)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d", AxisNo);
	if (a == NULL)
		return ERR_AXIS;
	*Pos = a->pos;
	return 0;
}

short _8164_set_command(short AxisNo, int Cmd)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d %d", AxisNo, Cmd);
	if (a == NULL)
		return ERR_AXIS;
	a->cmd = Cmd;
	return 0;
}

short _8164_get_command(short AxisNo, int *Cmd)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d", AxisNo);
	if (a == NULL)
		return ERR_AXIS;
	*Cmd = (int)a->cmd;
	return 0;
}

short _8164_get_error_counter(short AxisNo, short *error_counter)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d", AxisNo);
	if (a == NULL)
		return ERR_AXIS;
	*error_counter = (short)(a->cmd - a->pos - a->err_offset);
	return 0;
}

short _8164_reset_error_counter(short AxisNo)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d", AxisNo);
	if (a == NULL)
		return ERR_AXIS;
	a->err_offset = a->cmd - a->pos;
	return 0;
}

short _8164_get_target_pos(short AxisNo, double *TargetPos)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d", AxisNo);
	if (a == NULL)
		return ERR_AXIS;
	*TargetPos = a->target;
	return 0;
}

short _8164_reset_target_pos(short AxisNo, double TargetPos)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d %g", AxisNo, TargetPos);
	if (a == NULL)
		return ERR_AXIS;
	a->target = TargetPos;
	return 0;
}

/* -------------------- moves -------------------- */

short _8164_start_ta_move(short AxisNo, double Pos, double StrVel, double MaxVel, double Tacc, double Tdec)
{
	trace(__func__, " %d %g %g %g %g %g", AxisNo, Pos, StrVel, MaxVel, Tacc, Tdec);
	return move_to(AxisNo, Pos);
}

short _8164_start_tr_move(short AxisNo, double Dist, double StrVel, double MaxVel, double Tacc, double Tdec)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d %g %g %g %g %g", AxisNo, Dist, StrVel, MaxVel, Tacc, Tdec);
	if (a == NULL)
		return ERR_AXIS;
	a->pos += Dist;
	a->cmd += Dist;
	a->target += Dist;
	a->vel = 0;
	return 0;
}

/* Runs at MaxVel, whose sign is the direction, until _8164_sd_stop. */
short _8164_tv_move(short AxisNo, double StrVel, double MaxVel, double Tacc)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d %g %g %g", AxisNo, StrVel, MaxVel, Tacc);
	if (a == NULL)
		return ERR_AXIS;
	a->vel = MaxVel;
	return 0;
}

short _8164_sd_stop(short AxisNo, double Tdec)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d %g", AxisNo, Tdec);
	if (a == NULL)
		return ERR_AXIS;
	a->vel = 0;
	return 0;
}

short _8164_home_move(short AxisNo, double StrVel, double MaxVel, double Tacc)
{
	trace(__func__, " %d %g %g %g", AxisNo, StrVel, MaxVel, Tacc);
	return move_to(AxisNo, 0);
}

short _8164_set_move_ratio(short AxisNo, double move_ratio)
{
	trace(__func__, " %d %g", AxisNo, move_ratio);
	return code(AxisNo);
}

/* Nonzero while the axis runs. */
short _8164_motion_done(short AxisNo)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d", AxisNo);
	if (a == NULL)
		return ERR_AXIS;
	return a->vel != 0;
}

short _8164_get_current_speed(short AxisNo, double *speed)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d", AxisNo);
	if (a == NULL)
		return ERR_AXIS;
	*speed = a->vel;
	return 0;
}

short _8164_get_io_status(short AxisNo, unsigned short *io_sts)
{
	struct axis *a = axis_of(AxisNo);

	trace(__func__, " %d", AxisNo);
	if (a == NULL)
		return ERR_AXIS;
	*io_sts = (a->servo ? STS_SERVO_ON : 0) | (a->vel != 0 ? STS_MOVING : 0);
	return 0;
}
