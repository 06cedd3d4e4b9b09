STUBS = stubs/phpntcore.dll stubs/Bonjourhelper.dll
export LD_LIBRARY_PATH := $(CURDIR)/stubs

stubs/%.dll: stubs/stubs.c
	gcc -shared -fPIC -o $@ $<

test: $(STUBS)
	PHPNT_SPOOL=$$(mktemp -u) dotnet test tests

run: $(STUBS)
	mkdir -p spool
	PHPNT_SPOOL=spool dotnet run --project src
