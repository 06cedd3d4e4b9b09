/* Stand-in for phpntcore.dll (the print engine: a file put into $PHPNT_SPOOL is printed)
   and Bonjourhelper.dll (prints what it would publish). */
#include <dirent.h>
#include <iconv.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

typedef struct { int msgType; char *msgText; unsigned jobId; char *path; char *docName; unsigned long long fileSize; } DocStatusMsg;
typedef void (*DocStatusCallback)(DocStatusMsg *msg, void *param);
typedef struct { DocStatusCallback cb; void *param; const char *dir; volatile int run; unsigned jobId; pthread_t thread; } PrintServer;

static char *utf16(const char *s)
{
	size_t in = strlen(s) + 1, out = in * 2;
	char *r = calloc(in, 2), *o = r;
	iconv_t c = iconv_open("UTF-16LE", "UTF-8");
	iconv(c, (char **)&s, &in, &o, &out);
	iconv_close(c);
	return r;
}

static void report(DocStatusCallback cb, void *param, DocStatusMsg m)
{
	cb(&m, param);
	free(m.msgText);
	free(m.path);
	free(m.docName);
}

static void *poll_spool(void *p)
{
	PrintServer *s = p;
	char from[4096], to[4096], text[4096];
	struct stat st;
	for (; s->run; usleep(200000))
	{
		DIR *d = opendir(s->dir);
		for (struct dirent *e; d && (e = readdir(d));)
		{
			snprintf(from, sizeof from, "%s/%s", s->dir, e->d_name);
			if (strstr(e->d_name, ".prn") || stat(from, &st) || !S_ISREG(st.st_mode))
				continue;
			snprintf(to, sizeof to, "%s.%u.prn", from, ++s->jobId);
			snprintf(text, sizeof text, "%s printed", e->d_name);
			if (!rename(from, to))
				report(s->cb, s->param, (DocStatusMsg){ 1, utf16(text), s->jobId, utf16(to), utf16(e->d_name), st.st_size });
		}
		if (d)
			closedir(d);
	}
	return NULL;
}

void *CreatePrintServer(DocStatusCallback cb, void *param)
{
	const char *dir = getenv("PHPNT_SPOOL");
	struct stat st;
	if (!dir || stat(dir, &st) || !S_ISDIR(st.st_mode))
	{
		report(cb, param, (DocStatusMsg){ 2, utf16("PHPNT_SPOOL names no folder") });
		return NULL;
	}
	PrintServer *s = malloc(sizeof *s);
	*s = (PrintServer){ cb, param, dir, 1 };
	pthread_create(&s->thread, NULL, poll_spool, s);
	return s;
}

void ClosePrintServer(PrintServer *s)
{
	s->run = 0;
	pthread_join(s->thread, NULL);
	free(s);
}

int RegisterService(const char *name, const char *type, const char *domain, unsigned port)
{
	printf("Bonjour: %s.%s.%s on port %u\n", name, type, domain, port);
	fflush(stdout);
	return 1;
}
