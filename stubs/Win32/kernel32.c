/*
 * Stand-in for the Windows API (kernel32) for running the project under Mono on Linux: only the
 * functions the project imports, with the signatures it declares.
 *
 * Done for real: the INI profile functions read and write the file (UTF-8, as Mono passes ANSI
 * strings); named mutexes give one owner thread at a time across processes, through flock on two
 * files per name in /tmp/win32stub-<uid> (".h" held shared by every open handle, so the mutex
 * exists while one is open; ".o" held exclusive by the owner); GetCurrentThreadId answers the
 * thread id; GetLastError the code the last call here set on this thread.
 * The rest answers as a Windows GUI program would: no console window, a Beep that lasts its
 * duration without sound.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <sys/syscall.h>
#include <time.h>
#include <unistd.h>

#include "win32stub.h"

__thread uint32_t win32_last_error;

uint32_t GetLastError(void)
{
	return win32_last_error;
}

int32_t GetCurrentThreadId(void)
{
	return (int32_t)syscall(SYS_gettid);
}

static uint32_t error_from_errno(int e)
{
	return e == ENOENT ? ERROR_FILE_NOT_FOUND : e == ENOTDIR ? 3 /* ERROR_PATH_NOT_FOUND */ :
		e == EACCES || e == EPERM || e == EROFS ? ERROR_ACCESS_DENIED : ERROR_INVALID_PARAMETER;
}

/* ---- INI profile files ---------------------------------------------------------------- */

struct line { char *s; size_t n; };
struct ini { char *text; size_t len, bom; struct line *lines; int count; const char *eol; };

/* Windows takes "\" and "/" alike as separators; Linux only "/". */
static char *unix_path(const char *path)
{
	char *p = strdup(path), *c;
	for (c = p; *c; c++)
		if (*c == '\\')
			*c = '/';
	return p;
}

/* Reads the file into lines without their line ends; a missing file reads as empty. */
static void ini_load(struct ini *ini, const char *path)
{
	char *file = unix_path(path), *p, *end;
	FILE *f = fopen(file, "rb");
	size_t len = 0;
	free(file);
	ini->text = NULL;
	if (f) {
		fseek(f, 0, SEEK_END);
		len = ftell(f);
		fseek(f, 0, SEEK_SET);
		ini->text = malloc(len + 1);
		len = fread(ini->text, 1, len, f);
		fclose(f);
	}
	win32_last_error = f ? ERROR_SUCCESS : error_from_errno(errno);
	if (!ini->text)
		ini->text = malloc(1);
	ini->text[len] = 0;
	ini->len = len;
	ini->bom = len >= 3 && !memcmp(ini->text, "\xEF\xBB\xBF", 3) ? 3 : 0;
	ini->lines = malloc(sizeof(struct line) * (len + 1));
	ini->count = 0;
	ini->eol = NULL;
	for (p = ini->text + ini->bom, end = ini->text + len; p < end; ) {
		char *nl = memchr(p, '\n', end - p), *e = nl ? nl : end;
		if (nl && !ini->eol)
			ini->eol = e > p && e[-1] == '\r' ? "\r\n" : "\n";
		if (nl && e > p && e[-1] == '\r')
			e--;
		ini->lines[ini->count].s = p;
		ini->lines[ini->count++].n = e - p;
		p = nl ? nl + 1 : end;
	}
	if (!ini->eol)
		ini->eol = "\r\n";
}

static void ini_free(struct ini *ini)
{
	free(ini->text);
	free(ini->lines);
}

static void trim(const char **s, size_t *n)
{
	while (*n && (**s == ' ' || **s == '\t'))
		(*s)++, (*n)--;
	while (*n && ((*s)[*n - 1] == ' ' || (*s)[*n - 1] == '\t'))
		(*n)--;
}

/* "[name]" gives the name between the brackets, trimmed. */
static int line_section(const struct line *l, const char **name, size_t *n)
{
	const char *s = l->s, *close;
	size_t len = l->n;
	trim(&s, &len);
	if (!len || *s != '[' || !(close = memrchr(s, ']', len)))
		return 0;
	*name = s + 1;
	*n = close - s - 1;
	trim(name, n);
	return 1;
}

/* "name=value" gives both trimmed; a line without "=" is a name with no value. Blank lines and
 * ";" comments give nothing. */
static int line_key(const struct line *l, const char **name, size_t *n, const char **value, size_t *vn)
{
	const char *s = l->s, *eq;
	size_t len = l->n;
	trim(&s, &len);
	if (!len || *s == ';')
		return 0;
	eq = memchr(s, '=', len);
	*name = s;
	*n = eq ? (size_t)(eq - s) : len;
	*value = eq ? eq + 1 : s + len;
	*vn = eq ? len - (eq + 1 - s) : 0;
	trim(name, n);
	trim(value, vn);
	return 1;
}

static int same(const char *a, size_t n, const char *b)
{
	return strlen(b) == n && !strncasecmp(a, b, n);
}

/* The header line of the first section so named, or -1; *end is the line after its last. */
static int find_section(const struct ini *ini, const char *section, int *end)
{
	const char *name;
	size_t n;
	int i, s = -1;
	for (i = 0; i < ini->count; i++)
		if (line_section(&ini->lines[i], &name, &n)) {
			if (s >= 0)
				break;
			if (same(name, n, section))
				s = i;
		}
	*end = i;
	return s;
}

static int find_key(const struct ini *ini, int s, int end, const char *key, const char **value, size_t *vn)
{
	const char *name;
	size_t n;
	int i;
	for (i = s + 1; s >= 0 && i < end; i++)
		if (line_key(&ini->lines[i], &name, &n, value, vn) && same(name, n, key))
			return i;
	return -1;
}

/* Copies a string, cut to fit the buffer at a whole UTF-8 character; returns the length copied. */
static uint32_t copy_string(char *buf, uint32_t size, const char *s, size_t n)
{
	if (n >= size) {
		n = size - 1;
		while (n && (s[n] & 0xC0) == 0x80)
			n--;
	}
	memcpy(buf, s, n);
	buf[n] = 0;
	return (uint32_t)n;
}

/* Copies zero-terminated names followed by one more zero; a list that does not fit is cut and
 * still ends in two zeros, and the answer is then size - 2, as Windows does. */
static uint32_t copy_list(char *buf, uint32_t size, const char *list, size_t n)
{
	if (n + 1 <= size) {
		memcpy(buf, list, n);
		buf[n] = 0;
		return (uint32_t)n;
	}
	if (size < 2) {
		buf[0] = 0;
		return 0;
	}
	memcpy(buf, list, size - 2);
	buf[size - 2] = buf[size - 1] = 0;
	return size - 2;
}

/* Declared as GetPrivateProfileString(string, string, string, StringBuilder, int, string) and
 * with byte[] and uint: a null section lists the section names, a null key the section's keys. */
uint32_t GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf, uint32_t size, const char *file)
{
	struct ini ini;
	const char *name, *value;
	size_t n, vn, len = 0;
	uint32_t copied;
	int i, s, end;
	char *list;

	if (!buf || !size)
		return 0;
	ini_load(&ini, file);
	if (!section || !key) {
		list = malloc(ini.len + 2);
		s = section ? find_section(&ini, section, &end) : -1;
		for (i = 0; i < ini.count; i++) {
			if (section ? s < 0 || i <= s || i >= end || !line_key(&ini.lines[i], &name, &n, &value, &vn)
			            : !line_section(&ini.lines[i], &name, &n))
				continue;
			memcpy(list + len, name, n);
			len += n;
			list[len++] = 0;
		}
		copied = copy_list(buf, size, list, len);
		free(list);
	} else {
		s = find_section(&ini, section, &end);
		if (find_key(&ini, s, end, key, &value, &vn) >= 0) {
			if (vn >= 2 && (*value == '"' || *value == '\'') && value[vn - 1] == *value)
				value++, vn -= 2;
			win32_last_error = ERROR_SUCCESS;
		} else {
			value = def ? def : "";
			vn = strlen(value);
			while (vn && value[vn - 1] == ' ')
				vn--;
			win32_last_error = ERROR_FILE_NOT_FOUND;
		}
		copied = copy_string(buf, size, value, vn);
	}
	ini_free(&ini);
	return copied;
}

static void put_line(FILE *f, const char *s, size_t n, const char *eol)
{
	fwrite(s, 1, n, f);
	fputs(eol, f);
}

/* Declared returning long (C# 64-bit): a null value deletes the key, a null key the section. */
int64_t WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
	struct ini ini;
	const char *v;
	size_t vn;
	int i, s, end, k, skip_from = -1, skip_to = -1, replace = -1, after = -1;
	char *path;
	FILE *f;

	if (!section)
		return !key && !value; /* all null only flushes the cache, which there is not */
	ini_load(&ini, file);
	s = find_section(&ini, section, &end);
	k = key ? find_key(&ini, s, end, key, &v, &vn) : -1;
	if (!key || !value) {
		if (key ? k < 0 : s < 0) {
			ini_free(&ini);
			return 1;
		}
		skip_from = key ? k : s;
		skip_to = key ? k + 1 : end;
	} else if (k >= 0) {
		replace = k;
	} else if (s >= 0) {
		for (after = s, i = s + 1; i < end; i++) {
			const char *t = ini.lines[i].s;
			size_t tn = ini.lines[i].n;
			trim(&t, &tn);
			if (tn)
				after = i;
		}
	}
	path = unix_path(file);
	f = fopen(path, "wb");
	free(path);
	if (!f) {
		win32_last_error = error_from_errno(errno);
		ini_free(&ini);
		return 0;
	}
	fwrite(ini.text, 1, ini.bom, f);
	for (i = 0; i < ini.count; i++) {
		if (i >= skip_from && i < skip_to)
			continue;
		if (i == replace) {
			const char *name;
			size_t n;
			line_key(&ini.lines[i], &name, &n, &v, &vn);
			fwrite(name, 1, n, f);
			fprintf(f, "=%s%s", value, ini.eol);
			continue;
		}
		put_line(f, ini.lines[i].s, ini.lines[i].n, ini.eol);
		if (i == after)
			fprintf(f, "%s=%s%s", key, value, ini.eol);
	}
	if (key && value && s < 0)
		fprintf(f, "[%s]%s%s=%s%s", section, ini.eol, key, value, ini.eol);
	fclose(f);
	ini_free(&ini);
	win32_last_error = ERROR_SUCCESS;
	return 1;
}

/* ---- Named mutexes -------------------------------------------------------------------- */

struct mutex {
	char *name;        /* NULL for an unnamed mutex, which lives in this process only */
	int refs;          /* open handles and waits in this process */
	int hfd, ofd;      /* the ".h" and ".o" lock files, -1 when unnamed */
	pid_t owner;       /* owning thread of this process, 0 for none */
	uint32_t count;    /* recursive acquisitions by the owner */
	int busy;          /* a thread of this process is trying the ".o" lock */
	struct mutex *next;
};

#define MAX_HANDLES 4096
static struct mutex *handles[MAX_HANDLES];
static struct mutex *named;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t changed = PTHREAD_COND_INITIALIZER;

/* Handles are multiples of 4 from 4 upward, as Windows gives them. */
static void *new_handle(struct mutex *m)
{
	int i;
	for (i = 0; i < MAX_HANDLES; i++)
		if (!handles[i]) {
			handles[i] = m;
			return (void *)(intptr_t)((i + 1) * 4);
		}
	return NULL;
}

static struct mutex *lookup(void *h)
{
	intptr_t i = (intptr_t)h / 4 - 1;
	return (intptr_t)h % 4 == 0 && i >= 0 && i < MAX_HANDLES ? handles[i] : NULL;
}

static void unref(struct mutex *m)
{
	struct mutex **p;
	if (--m->refs)
		return;
	for (p = &named; *p; p = &(*p)->next)
		if (*p == m) {
			*p = m->next;
			break;
		}
	/* Closing drops both locks, ownership too, as a Windows owner's exit does. */
	if (m->hfd >= 0) {
		close(m->hfd);
		close(m->ofd);
	}
	free(m->name);
	free(m);
}

/* Opens the two lock files of a name; letters, digits and "._-" stay, the rest is hex-escaped. */
static int open_files(const char *name, int *hfd, int *ofd)
{
	char dir[64], *path = malloc(strlen(name) * 3 + 80), *p;
	const unsigned char *c;
	snprintf(dir, sizeof dir, "/tmp/win32stub-%u", (unsigned)getuid());
	mkdir(dir, 0700);
	p = path + sprintf(path, "%s/", dir);
	for (c = (const unsigned char *)name; *c; c++)
		p += (*c >= '0' && *c <= '9') || ((*c | 32) >= 'a' && (*c | 32) <= 'z') || *c == '-' || *c == '_' || (*c == '.' && c != (const unsigned char *)name)
			? sprintf(p, "%c", *c) : sprintf(p, "%%%02X", *c);
	strcpy(p, ".h");
	*hfd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0600);
	strcpy(p, ".o");
	*ofd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0600);
	free(path);
	if (*hfd < 0 || *ofd < 0) {
		win32_last_error = error_from_errno(errno);
		if (*hfd >= 0) close(*hfd);
		if (*ofd >= 0) close(*ofd);
		return 0;
	}
	return 1;
}

/* Under the guard lock, so that no other process tests or opens the name meanwhile: returns 1
 * and keeps a shared ".h" lock when some handle is open elsewhere (the mutex exists), else 0;
 * with create, a new mutex is made then (the exclusive test lock becomes the shared one). */
static int open_named(const char *name, int create, int *hfd, int *ofd, int *existed)
{
	char guard[64];
	int g;
	snprintf(guard, sizeof guard, "/tmp/win32stub-%u/.guard", (unsigned)getuid());
	if (!open_files(name, hfd, ofd))
		return 0;
	g = open(guard, O_RDWR | O_CREAT | O_CLOEXEC, 0600);
	flock(g, LOCK_EX);
	*existed = flock(*hfd, LOCK_EX | LOCK_NB) != 0;
	if (*existed || create)
		flock(*hfd, LOCK_SH);
	close(g);
	if (!*existed && !create) {
		close(*hfd);
		close(*ofd);
		win32_last_error = ERROR_FILE_NOT_FOUND;
		return 0;
	}
	return 1;
}

static void take(struct mutex *m, pid_t tid)
{
	m->owner = tid;
	m->count = 1;
}

static void *open_mutex(const char *name, int create, int initial_owner)
{
	struct mutex *m;
	int hfd = -1, ofd = -1, existed = 0;
	void *h;

	pthread_mutex_lock(&lock);
	for (m = named; name && m; m = m->next)
		if (!strcmp(m->name, name))
			break;
	if (m) {
		m->refs++;
		existed = 1;
	} else if (!name || open_named(name, create, &hfd, &ofd, &existed)) {
		m = calloc(1, sizeof *m);
		m->name = name ? strdup(name) : NULL;
		m->refs = 1;
		m->hfd = hfd;
		m->ofd = ofd;
		if (name) {
			m->next = named;
			named = m;
		}
		if (!existed && initial_owner) {
			if (ofd >= 0)
				flock(ofd, LOCK_EX);
			take(m, (pid_t)syscall(SYS_gettid));
		}
	} else {
		pthread_mutex_unlock(&lock);
		return NULL;
	}
	h = new_handle(m);
	if (!h)
		unref(m);
	win32_last_error = !h ? 4 /* ERROR_TOO_MANY_OPEN_FILES */ : existed && create ? ERROR_ALREADY_EXISTS : ERROR_SUCCESS;
	pthread_mutex_unlock(&lock);
	return h;
}

void *CreateMutex(void *attributes, BOOL initial_owner, const char *name)
{
	return open_mutex(name, 1, initial_owner);
}

void *OpenMutex(int32_t access, BOOL inherit, const char *name)
{
	if (!name) {
		win32_last_error = ERROR_INVALID_PARAMETER;
		return NULL;
	}
	return open_mutex(name, 0, 0);
}

#define WAIT_OBJECT_0    0x00000000u
#define WAIT_TIMEOUT     258u
#define WAIT_FAILED      0xFFFFFFFFu
#define INFINITE         0xFFFFFFFFu

static int past(const struct timespec *deadline)
{
	struct timespec now;
	clock_gettime(CLOCK_REALTIME, &now);
	return now.tv_sec > deadline->tv_sec || (now.tv_sec == deadline->tv_sec && now.tv_nsec >= deadline->tv_nsec);
}

uint32_t WaitForSingleObject(void *h, uint32_t ms)
{
	struct mutex *m;
	struct timespec deadline, step = { 0, 5000000 };
	pid_t tid = (pid_t)syscall(SYS_gettid);
	uint32_t result = WAIT_TIMEOUT;
	int got;

	clock_gettime(CLOCK_REALTIME, &deadline);
	deadline.tv_sec += ms / 1000;
	deadline.tv_nsec += (long)(ms % 1000) * 1000000;
	if (deadline.tv_nsec >= 1000000000)
		deadline.tv_sec++, deadline.tv_nsec -= 1000000000;

	pthread_mutex_lock(&lock);
	if (!(m = lookup(h))) {
		win32_last_error = ERROR_INVALID_HANDLE;
		pthread_mutex_unlock(&lock);
		return WAIT_FAILED;
	}
	if (m->owner == tid) {
		m->count++;
		pthread_mutex_unlock(&lock);
		return WAIT_OBJECT_0;
	}
	m->refs++;
	for (;;) {
		if (!m->owner && !m->busy) {
			if (m->ofd < 0) {
				take(m, tid);
				result = WAIT_OBJECT_0;
				break;
			}
			/* One thread of this process at a time tries the other processes' lock. */
			m->busy = 1;
			pthread_mutex_unlock(&lock);
			while (!(got = flock(m->ofd, LOCK_EX | LOCK_NB) == 0) && (ms == INFINITE || !past(&deadline)))
				nanosleep(&step, NULL);
			pthread_mutex_lock(&lock);
			m->busy = 0;
			pthread_cond_broadcast(&changed);
			if (got) {
				take(m, tid);
				result = WAIT_OBJECT_0;
			}
			break;
		}
		if (ms == INFINITE)
			pthread_cond_wait(&changed, &lock);
		else if (pthread_cond_timedwait(&changed, &lock, &deadline) == ETIMEDOUT)
			break;
	}
	unref(m);
	pthread_mutex_unlock(&lock);
	return result;
}

BOOL ReleaseMutex(void *h)
{
	struct mutex *m;
	BOOL ok = 0;

	pthread_mutex_lock(&lock);
	if (!(m = lookup(h)))
		win32_last_error = ERROR_INVALID_HANDLE;
	else if (m->owner != (pid_t)syscall(SYS_gettid))
		win32_last_error = ERROR_NOT_OWNER;
	else {
		if (!--m->count) {
			m->owner = 0;
			if (m->ofd >= 0)
				flock(m->ofd, LOCK_UN);
			pthread_cond_broadcast(&changed);
		}
		ok = 1;
	}
	pthread_mutex_unlock(&lock);
	return ok;
}

BOOL CloseHandle(void *h)
{
	struct mutex *m;

	pthread_mutex_lock(&lock);
	if ((m = lookup(h))) {
		handles[(intptr_t)h / 4 - 1] = NULL;
		unref(m);
	} else
		win32_last_error = ERROR_INVALID_HANDLE;
	pthread_mutex_unlock(&lock);
	return m != NULL;
}

/* ---- Process, console, sound ---------------------------------------------------------- */

/* NULL is the program itself; a name is found among the libraries already loaded. */
void *GetModuleHandle(const char *name)
{
	void *h = dlopen(name, RTLD_LAZY | (name ? RTLD_NOLOAD : 0));
	if (h)
		dlclose(h);
	else
		win32_last_error = ERROR_MOD_NOT_FOUND;
	return h;
}

/* A Windows GUI program starts without a console; Mono's Console already writes to the
 * process's standard streams, so allocating one only records that it is there. */
static int has_console;

BOOL AllocConsole(void)
{
	if (has_console) {
		win32_last_error = ERROR_ACCESS_DENIED;
		return 0;
	}
	return has_console = 1;
}

BOOL AttachConsole(uint32_t process_id)
{
	return AllocConsole();
}

BOOL FreeConsole(void)
{
	if (!has_console) {
		win32_last_error = ERROR_INVALID_PARAMETER;
		return 0;
	}
	has_console = 0;
	return 1;
}

/* A console here is the terminal, not a window. */
void *GetConsoleWindow(void)
{
	return NULL;
}

/* Windows plays the tone synchronously; here the call takes its time without a sound. */
BOOL Beep(int32_t frequency, int32_t duration)
{
	struct timespec t = { duration / 1000, (long)(duration % 1000) * 1000000 };
	nanosleep(&t, NULL);
	return 1;
}
