-- ELRALIN database (PostgreSQL 15): shared types and helpers, run first by scripts/start-db.sh.
--
-- Table types of the SQL Server original: dbo.ListInt is passed as integer[] and
-- dbo.ListNVarchar as text[]; the functions take those arrays directly, so no SQL is needed.

-- SQL Server's tinyint (C# byte); the SQL Server stand-in sends columns of this domain as tinyint.
create domain tinyint as smallint check (value between 0 and 255);

-- Current time in UTC: every stored datetime is UTC (the models convert to UK time on read).
create function utc_now() returns timestamp language sql stable as $$ select (now() at time zone 'utc')::timestamp $$;

-- Grid procedures receive @OrderBy/@GridWhereClause written by SmartGridSqlExtension in SQL Server's
-- dialect: [Field] quoting and Like (case-insensitive there). grid_sql turns that text into
-- PostgreSQL: [Field] -> "Field", Like -> ILIKE; string literals are copied unchanged.
create function grid_sql(p_text text) returns text language plpgsql immutable as $$
declare
    r text := '';
    i integer := 1;
    j integer;
    n integer := length(coalesce(p_text, ''));
    c text;
    ident text;
begin
    while i <= n loop
        c := substr(p_text, i, 1);
        if c = '''' then
            j := i + 1;
            while j <= n loop
                if substr(p_text, j, 1) = '''' then
                    exit when substr(p_text, j + 1, 1) <> '''';
                    j := j + 1;
                end if;
                j := j + 1;
            end loop;
            r := r || substr(p_text, i, j - i + 1);
            i := j + 1;
        elsif c = '[' then
            ident := '';
            j := i + 1;
            while j <= n loop
                if substr(p_text, j, 1) = ']' then
                    exit when substr(p_text, j + 1, 1) <> ']';
                    j := j + 1;
                end if;
                ident := ident || substr(p_text, j, 1);
                j := j + 1;
            end loop;
            r := r || '"' || replace(ident, '"', '""') || '"';
            i := j + 1;
        elsif lower(substr(p_text, i, 4)) = 'like'
              and (i = 1 or substr(p_text, i - 1, 1) !~ '[A-Za-z0-9_]')
              and substr(p_text, i + 4, 1) !~ '[A-Za-z0-9_]' then
            r := r || 'ILIKE';
            i := i + 4;
        else
            r := r || c;
            i := i + 1;
        end if;
    end loop;
    return r;
end $$;

-- ' WHERE (<filter>)' for a grid's @GridWhereClause, or '' when it is empty.
create function grid_filter(p_where text) returns text language sql immutable as $$
    select case when coalesce(btrim(p_where), '') = '' then '' else ' WHERE (' || grid_sql(p_where) || ')' end
$$;

-- ' ORDER BY ... LIMIT ... OFFSET ...' for a grid: @OrderBy (or p_default, already PostgreSQL) and
-- @PageNumber (1-based) / @PageSize (<= 0 or NULL: all rows).
create function grid_tail(p_orderby text, p_default text, p_page integer, p_size integer) returns text language sql immutable as $$
    select ' ORDER BY ' || case when coalesce(btrim(p_orderby), '') = '' then p_default else grid_sql(p_orderby) end
        || case when coalesce(p_size, 0) <= 0 then ''
                else ' LIMIT ' || p_size || ' OFFSET ' || (greatest(coalesce(p_page, 1), 1) - 1)::bigint * p_size end
$$;

-- A grid procedure's usual body, for a derived table T whose columns are named like the C# model:
--   execute 'select count(*) from (' || v_sql || ') T' || grid_filter(p_where) into v_total using ...;
--   perform set_config('out.totalcount', v_total::text, false);
--   return query execute 'select * from (' || v_sql || ') T' || grid_filter(p_where)
--       || grid_tail(p_orderby, '"Default" desc', p_page, p_size) using ...;

-- Comma-separated list (as the callers send ids, GUIDs and hashes) to an array of trimmed items, in order.
create function csv_items(p_list text) returns text[] language sql immutable as $$
    select coalesce(array_agg(btrim(x) order by o), '{}') from unnest(string_to_array(p_list, ',')) with ordinality as t(x, o) where btrim(x) <> ''
$$;
